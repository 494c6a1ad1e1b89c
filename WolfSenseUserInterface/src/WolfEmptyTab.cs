/*
 * Shows a placeholder user control whose whole area is a docked panel holding one label with a
 * fixed message. The host hands it the main form, platform, logger, action processor, container
 * panel and bar through setters, and the control simply stores them. Setting Active shows or hides
 * the control. Assigning an action processor also subscribes to its lock event, so each lock or
 * unlock is recorded in _interfacelocked.
 */
namespace com.PrineRex.WolfSenseUserInterface
{
    using System.Windows.Forms;
    using System.Drawing;
    using com.PrineRex.Utilities;

    /// <summary>
    /// Summary description for WolfEmptyTab.
    /// </summary>
    public class WolfEmptyTab : System.Windows.Forms.UserControl, IWindowBarWindow, IWolfSenseMainWindowControl
    {
        private System.ComponentModel.IContainer components;
        
        Form _mainwindowform;
        Platform _platform;
        public bool _activestatus;
        WolfErrorLog _errorlogger = null;
        WolfActionProcessor _actionprocessor = null;
        Panel _containerpanel = null;
        WolfBar _wolfbar = null;
        bool _interfacelocked;
        private Panel panel1;
        private Label labelMessage;
        Color _controlbkcolor = Color.White;

        /// <summary>
        /// InitializeComponent creates panel1 and labelMessage, which the ContainerPanel setter
        /// later resizes, so it must run before any setter is used.
        /// </summary>
        public WolfEmptyTab()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // disposing is true only on an explicit Dispose call, so the designer component
            // container is released then, while the base class cleanup runs in both cases.
            if( disposing )
            {
                if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelMessage = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelMessage);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(150, 150);
            // 
            // labelMessage
            // 
            this.labelMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelMessage.Location = new System.Drawing.Point(0, 0);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(150, 150);
            this.labelMessage.Text = "This feature has not yet been implemented.";
            // 
            // WolfEmptyTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panel1);
            this.Name = "WolfEmptyTab";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        public Form MainWindowForm
        {
            set
            {
                _mainwindowform = value;
            }
            get
            {
                return _mainwindowform;
            }
        }

        public Platform DevicePlatform
        {
            set
            {
                _platform = value;
            }
            get
            {
                return _platform;
            }
        }

        public Color ControlBackgroundColor
        {
            set
            {
                _controlbkcolor = value;
            }
        }

        public bool Active
        {
            get
            {
                return false;
            }
            set
            {
                // The getter does not read this field; it keeps the last value assigned while Show
                // or Hide changes the actual visibility.
                _activestatus = value;
                if (value)
                {
                    Show();
                }
                else
                {
                    Hide();
                }
            }
        }

        public WolfErrorLog ErrorLogger
        {
            set
            {
                _errorlogger = value;
            }
        }

        public WolfActionProcessor WolfActionProcessor
        {
            set
            {
                _actionprocessor = value;
                // Each assignment adds another subscription to the given processor's event, and
                // the value must be non-null for this line to run.
                _actionprocessor.InterfaceLocked += new InterfaceLockedHandler(InterfaceLocked);
            }
        }

        public System.Windows.Forms.Panel ContainerPanel
        {
            set
            {
                _containerpanel = value;
                // The panel first takes the container's current size, and Fill docking then keeps
                // it matched to this control as that is resized.
                panel1.Size = value.Size;
                panel1.Dock = DockStyle.Fill;
            }
            get
            {
                return _containerpanel;
            }
        }

        /// <summary>
        /// Informs this object that a WolfBar has been provided for it to manage.
        /// </summary>
        public WolfBar WolfBar
        {
            set
            {
                _wolfbar = value;
            }
        }

        /// <summary>
        /// Called when the interface is locked/unlocked with the lock action (which changes the behavior
        /// of various system elements) is specified in 'locked' argument.
        /// </summary>
        /// <param name="sender">calling object</param>
        /// <param name="arg">InterfaceLockedArgs arg</param>
        public void InterfaceLocked(object sender, InterfaceLockedArgs arg)
        {
            // Only the flag from the event arguments is recorded; nothing on the tab changes when
            // the interface is locked.
            _interfacelocked = arg.locked;
        }

        public void RemoveWindow()
        {
            
        }
    }
}
