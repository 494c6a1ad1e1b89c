/*
 * Asks whether a stored location should be deleted outright or only cleared of its data points,
 * and confirms again before either. The constructor shortens the path with SensibleLocationName
 * for display. Both the info text and the second prompt use that short name. The result tells the
 * caller what happened: Yes after a delete, OK after a clear, and Cancel when the user backs out
 * at either step.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class DeleteLocation : System.Windows.Forms.Form, IWolfDialog
	{
        private WolfCaptionBar _wolfcaptionbar = null;

        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.Panel panelWolfDialog;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Full location path handed to LocationManager; _smallname is used only for display.
        /// </summary>
        private string _locpath = "";
        private string _smallname = "";

		public DeleteLocation(string locpath)
		{
			InitializeComponent();
            SetupWolfDialog();

            _locpath = locpath;

            _smallname = StringRelated.SensibleLocationName(_locpath);

            string msg = "DELETE or CLEAR '" + _smallname + "'?";
            msg += Environment.NewLine + Environment.NewLine;
            msg += "DELETE - removes file and all notes completely." + Environment.NewLine;
            msg += "CLEAR - removes data points but leaves the file and notes intact." + Environment.NewLine;

            labelInfo.Text = msg;
		}

		/// <summary>
		/// Clearing returns OK, so the caller can tell it apart from a delete, which returns Yes.
		/// </summary>
		private void buttonClear_Click(object sender, System.EventArgs e)
		{
            if (ReallySure("Clear"))
            {
                LocationManager.CleanLocation(_locpath);
                DialogResult = DialogResult.OK;
            }
            else
                DialogResult = DialogResult.Cancel;
        }

        private void buttonDelete_Click(object sender, System.EventArgs e)
        {
            if (ReallySure("Delete"))
            {
                LocationManager.KillLocation(_locpath);
                VoiceOver.Play(VoiceOver.VoiceOverTypes.Erase, true);
                // Yes, distinct from the OK that Clear returns, tells the caller the location was
                // removed.
                DialogResult = DialogResult.Yes;
            }
            else
                DialogResult = DialogResult.Cancel;
        }


        /// <summary>
        /// Prompt for confirmation.
        /// </summary>
        /// <param name="verb">the string used in the prompt. Can be "Delete", "Clear", 
        /// of any other verb. The prompt is composed as, for example, "Are you sure you
        /// want to delete ____?" </param>
        /// <returns></returns>
        private bool ReallySure(string verb)
        {
            // True only for a Yes answer. For example, verb "Delete" and short name "Lake" give
            // the prompt "Are you sure you want to delete 'Lake' ?" with "Delete" as the title.
            return (DialogResult.Yes == WolfMessageBox.DisplayMessage(this,
                "Are you sure you want to " + verb.ToLower() +
                " '" + _smallname + "' ?",
                verb, WolfMessageBox.MessageType.Question,
                WolfMessageBox.MessageButtons.YesNo,
                VoiceOver.VoiceOverTypes.PleaseConfirm
                ));
        }

        private void DeleteLocation_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        #region WolfFormStyles.SetStyle(this) --> SetupWolfDialog()

        /// <summary>
        /// Styles and sizes the form like the other dialogs, registers the three buttons in order
        /// Clear, Delete, Cancel, then lets the info label fill the remaining grid space at normal
        /// font size.
        /// </summary>
        public void SetupWolfDialog()
        {
            WolfFormStyles.SetStyle(this);

            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);

            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);

            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.None);

            WolfFormStyles.SetButtonText(buttonClear, WolfFormStyles.ButtonText.Clear, false);
            WolfFormStyles.SetButtonText(buttonDelete, WolfFormStyles.ButtonText.Delete, false);
            WolfFormStyles.SetButtonText(buttonCancel, WolfFormStyles.ButtonText.Cancel, false);

            LayoutGrid lg = new LayoutGrid(this, panelWolfDialog, 3, 1);

            lg.Buttons.AddButton(buttonClear);
            lg.Buttons.AddButton(buttonDelete);
            lg.Buttons.AddButton(buttonCancel);

            lg.CreateLayoutGrid();

            lg.PositionControl(labelInfo,
                LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill,
                LayoutGrid.HeightMode.Fill, LayoutGrid.FontSizeMode.Normal);

            // Orange and red mark the two buttons that change data, setting them apart from
            // Cancel.
            buttonClear.BackColor = System.Drawing.Color.Orange;
            buttonDelete.BackColor = System.Drawing.Color.Red;
        }

        #endregion

        #region AutoGenned Windows Form Designer stuff...
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonClear = new System.Windows.Forms.Button();
            this.labelInfo = new System.Windows.Forms.Label();
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(159, 191);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(72, 37);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new System.Drawing.Point(81, 191);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(72, 37);
            this.buttonDelete.TabIndex = 4;
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonClear
            // 
            this.buttonClear.Location = new System.Drawing.Point(4, 191);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(72, 37);
            this.buttonClear.TabIndex = 3;
            this.buttonClear.Text = "Clear";
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(6, 6);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(225, 182);
            this.labelInfo.Text = "Info...";
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.labelInfo);
            this.panelWolfDialog.Controls.Add(this.buttonClear);
            this.panelWolfDialog.Controls.Add(this.buttonCancel);
            this.panelWolfDialog.Controls.Add(this.buttonDelete);
            this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(239, 231);
            // 
            // DeleteLocation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(246, 237);
            this.Controls.Add(this.panelWolfDialog);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeleteLocation";
            this.Text = "Delete Location";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.DeleteLocation_Closing);
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
