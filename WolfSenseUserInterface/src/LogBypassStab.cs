/*
 * Asks the user whether to start logging before all probes have stabilized. The three buttons
 * carry fixed DialogResult values set in InitializeComponent: Wait returns OK, Bypass returns
 * Abort and Cancel returns Cancel. The caller must tell them apart by that result. The caption
 * bar's Close button passes through whatever result it reports.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Summary description for LogBypassStab.
	/// </summary>
	public class LogBypassStab : System.Windows.Forms.Form, IWolfDialog
	{
		private WolfCaptionBar _wolfcaptionbar;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button btnBYPASS;
		private System.Windows.Forms.Button buttonWAIT;
		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.Panel panelWolfDialog;
        private Button buttonCancel;
        private Label lblWarning;

		public LogBypassStab()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
           labelMessage.Text = "Not all probes are stabilized. You can BYPASS stabilization and commence logging immediately or " +
            "you can WAIT and logging will commence when all probes have stabilized.";
            lblWarning.Text = "Bypassing stabilization is not recommended, as the early readings from the unstabilized sensors" +
                " may not be reliable.";
            SetupWolfDialog();
            // Set after SetupWolfDialog so these colors override any button colors the shared
            // styling applies.
            this.buttonWAIT.BackColor =Color.FromArgb(0,192,0);
            this.btnBYPASS.BackColor = Color.FromArgb(255,128,0);
		}

        /// <summary>
        /// The buttons are registered in the order Cancel, Bypass, Wait before CreateLayoutGrid.
        /// The two labels then fill rows from the top, the message taking a quadruple row height
        /// and the warning a triple one.
        /// </summary>
        public void SetupWolfDialog()
        {
            WolfFormStyles.SetStyle(this);

			WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
			_wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.Close );
			_wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);
			LayoutGrid lg = new LayoutGrid(this, panelWolfDialog, 8, 1);
            lg.Buttons.AddButton(buttonCancel);
            lg.Buttons.AddButton(btnBYPASS);
            lg.Buttons.AddButton(buttonWAIT);
			lg.CreateLayoutGrid();
            lg.PositionControl(this.labelMessage, LayoutGrid.RowMode.StartRow, 
				LayoutGrid.WidthMode.Fill, 
				LayoutGrid.HeightMode.Quadruple, 
				LayoutGrid.FontSizeMode.AutoScale);
            lg.PositionControl(this.lblWarning, LayoutGrid.RowMode.NewRow,
                LayoutGrid.WidthMode.Fill,
                LayoutGrid.HeightMode.Triple,
                LayoutGrid.FontSizeMode.Normal);

            // Replaces the Cancel button's designer text with the shared Cancel wording.
            WolfFormStyles.SetButtonText(this.buttonCancel, WolfFormStyles.ButtonText.Cancel, false); 
        }

        /// <summary>
        /// Passes the caption bar's result through, and setting DialogResult closes the modal
        /// dialog.
        /// </summary>
        private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            this.DialogResult = arg.result;
        }


		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit Dispose; the base form then
			// releases its controls.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnBYPASS = new System.Windows.Forms.Button();
            this.buttonWAIT = new System.Windows.Forms.Button();
            this.labelMessage = new System.Windows.Forms.Label();
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.lblWarning = new System.Windows.Forms.Label();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnBYPASS
            // 
            this.btnBYPASS.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.btnBYPASS.ForeColor = System.Drawing.Color.Black;
            this.btnBYPASS.Location = new System.Drawing.Point(111, 168);
            this.btnBYPASS.Name = "btnBYPASS";
            this.btnBYPASS.Size = new System.Drawing.Size(128, 55);
            this.btnBYPASS.TabIndex = 1;
            this.btnBYPASS.Text = "Bypass";
            // 
            // buttonWAIT
            // 
            this.buttonWAIT.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonWAIT.Location = new System.Drawing.Point(245, 168);
            this.buttonWAIT.Name = "buttonWAIT";
            this.buttonWAIT.Size = new System.Drawing.Size(124, 55);
            this.buttonWAIT.TabIndex = 2;
            this.buttonWAIT.Text = "Wait";
            // 
            // labelMessage
            // 
            this.labelMessage.Location = new System.Drawing.Point(18, 12);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(335, 96);
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.lblWarning);
            this.panelWolfDialog.Controls.Add(this.buttonCancel);
            this.panelWolfDialog.Controls.Add(this.labelMessage);
            this.panelWolfDialog.Controls.Add(this.buttonWAIT);
            this.panelWolfDialog.Controls.Add(this.btnBYPASS);
            this.panelWolfDialog.Location = new System.Drawing.Point(5, 5);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(372, 239);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(4, 168);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(99, 55);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "Cancel";
            // 
            // lblWarning
            // 
            this.lblWarning.Location = new System.Drawing.Point(18, 124);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Size = new System.Drawing.Size(335, 31);
            // 
            // LogBypassStab
            // 
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.ClientSize = new System.Drawing.Size(382, 250);
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LogBypassStab";
            this.Text = "Bypass Stabilization";
            this.AutoScroll = true;
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		#endregion
	}
}
