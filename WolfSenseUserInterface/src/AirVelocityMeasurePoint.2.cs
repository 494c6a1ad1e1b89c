/*
 * A small square marker control that stands for one measuring point in a grid, keeping an ID and
 * an AirVelocityMeasurementData record for that point. Two flags, selected and measured, decide
 * its background colour through SetColor: orange when selected, light green when measured, wheat
 * otherwise. A click or double-click selects the point itself and then raises MeasurePointClicked
 * with its ID, so the owner can deselect the other points. Painting adds only a 4x4 dot at the
 * centre, marking the exact position, while the colour shows the state.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace com.PrineRex.WolfSenseUserInterface 
{
	/// <summary>
	/// Summary description for AirVelocityMeasurePoint.
	/// </summary>
	public class AirVelocityMeasurePoint : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Raised after the point has already selected itself; the event arguments carry only the
        /// ID, and the sender is this control.
        /// </summary>
        public event MeasurePointClickedHandler MeasurePointClicked;

        /// <summary>
        /// Given by the owner in creation order, starting at 0; the grid's MoveNext and MoveBack
        /// step through points by adding or subtracting one.
        /// </summary>
        private int _id;
        public int ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }
        /// <summary>
        /// Created once per control and never replaced; Data returns this same object, so callers
        /// fill in position and velocity on it directly.
        /// </summary>
        private AirVelocityMeasurementData _data = new AirVelocityMeasurementData();

        public AirVelocityMeasurePoint()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
        /// <summary>
        /// Selecting before raising the event means the point is already orange when handlers run.
        /// </summary>
        private void AirVelocityMeasurePoint_Click(object sender, System.EventArgs e)
        {
            Select = true;
            if (MeasurePointClicked != null)
            {
                MeasurePointClicked(this, new MeasurePointArgs(_id));
            }
        }

        /// <summary>
        /// Does the same as a single click, so a double-click also selects the point and raises the
        /// event.
        /// </summary>
        private void AirVelocityMeasurePoint_DoubleClick(object sender, System.EventArgs e)
        {
            Select = true;
            if (MeasurePointClicked != null)
            {
                MeasurePointClicked(this, new MeasurePointArgs(_id));
            }
        }

        private bool _selected;
        /// <summary>
        /// Every set, even to the current value, goes through SetColor and repaints the control.
        /// </summary>
        public bool Select
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
                SetColor();
            }
        }

        /// <summary>
        /// Selection takes priority over the measured state, so a measured point stays orange while
        /// it is selected and turns green only once it is deselected. Refresh repaints the control
        /// immediately, not on the next paint cycle.
        /// </summary>
        private void SetColor()
        {
            if (_selected)
            {
                this.BackColor = System.Drawing.Color.Orange;
            }
            else
            {
                if (_measured)
                {
                    this.BackColor = System.Drawing.Color.LightGreen;
                }
                else
                {
                    this.BackColor = System.Drawing.Color.Wheat;
                }
            }
            this.Refresh();
        }

        private bool _measured;
        /// <summary>
        /// Like Select, every set recolours the control.
        /// </summary>
        public bool Measured
        {
            get
            {
                return _measured;
            }
            set
            {
                _measured = value;
                this.SetColor();
            }
        }

        /// <summary>
        /// Used to inset points that would be just outside the test area.
        /// </summary>
        /// <param name="realgridsize"></param>
        public void EnsureItFitsOnScreen(Size realgridsize)
        {
            // Each edge is checked once and moves the control by one pixel and shrinks it by one
            // pixel. For example, at X = -8 with width 16 it ends at X = -7 with width 15, so a
            // point is pulled in slightly, not clamped fully. The right and bottom checks compare
            // the control's top-left corner with the given size.
            if (this.Location.X <= 0)
            {
                this.Location = new Point(this.Location.X + 1, this.Location.Y);
                this.Width--;
            }
            if (this.Location.Y <= 0)
            {
                this.Location = new Point(this.Location.X, this.Location.Y + 1);
                this.Height--;
            }
            if (this.Location.X > realgridsize.Width)
            {
                this.Location = new Point(this.Location.X - 1, this.Location.Y);
                this.Width--;
            }
            if (this.Location.Y > realgridsize.Height)
            {
                this.Location = new Point(this.Location.X, this.Location.Y - 1);
                this.Height--;
            }
        }

        public AirVelocityMeasurementData Data
        {
            get
            {
                return _data;
            }
        }
        /// <summary>
        /// The dot is 4x4 and centred on the control. For the 16x16 size used by the grid, it is
        /// drawn in the rectangle (6, 6, 4, 4).
        /// </summary>
        private void AirVelocityMeasurePoint_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Pen pen;
            pen = new Pen(Color.FromArgb(0, 0, 0));
            int w = this.Width;
            int h = this.Height;
            e.Graphics.DrawEllipse(pen, new Rectangle(w / 2 - 2, h / 2 - 2, 4, 4));
        }

        #region Windows
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the Data object needs no cleanup.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // AirVelocityMeasurePoint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "AirVelocityMeasurePoint";
            this.Size = new System.Drawing.Size(15, 14);
            this.DoubleClick += new System.EventHandler(this.AirVelocityMeasurePoint_DoubleClick);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.AirVelocityMeasurePoint_Paint);
            this.Click += new System.EventHandler(this.AirVelocityMeasurePoint_Click);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
        #endregion
    }
}
