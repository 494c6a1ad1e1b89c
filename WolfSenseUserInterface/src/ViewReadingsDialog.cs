/*
 * Dialog that lets the user enable or disable individual probe readings. On construction it asks
 * the core processor for all possible readings and fills a ViewReadingsBar from the returned XML;
 * if the call fails, the bar is disabled. A one-shot timer subscribes to the bar's change event
 * after construction. Each check change then becomes a Probe EnableChannel or DisableChannel call.
 * Resizing recomputes the list and button layout.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using com.PrineRex.Utilities;
namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Summary description for ViewReadingsDialog.
	/// </summary>
	public class ViewReadingsDialog : System.Windows.Forms.Form, IActionDialog, IWolfDialog, IResizableDialog
	{
		private WolfActionProcessor _wolfactionprocessor;
		private WolfCaptionBar _wolfcaptionbar;
		private com.PrineRex.WolfSenseUserInterface.ViewReadingsBar viewReadingsBar1;
		private System.Windows.Forms.Panel panelList;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.Timer timerInit;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Panel panelWolfDialog;
		private System.ComponentModel.IContainer components;

		public WolfActionProcessor WolfActionProcessor
		{
			set
			{
				_wolfactionprocessor = value;
			}
		}
		public ViewReadingsDialog(WolfActionProcessor ap)
		{
			_wolfactionprocessor = ap;
			InitializeComponent();
			SetupWolfDialog();
			LayoutSize(ClientSize); 
			string locfunc = Function.Encode("Probe","GetAllPossibleReadings",null);
			// On failure the bar is never initialised, so it stays empty as well as disabled.
			Response r = _wolfactionprocessor.WolfCoreProcessor.SafeFunctionCall(locfunc);
			if(r.IsOK)
			{
				viewReadingsBar1.Init(r.StructuredData);
			}
			else
			{
				viewReadingsBar1.Enabled = false;
			}
			// The change handler is attached later, on the first timer tick, not here.
			timerInit.Enabled = true;

			Resize += new EventHandler(ViewReadingsDialog_Resize);

			
		}


		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Sends the change at once, with channel and probeid as parameters. OK and Cancel do not
		/// undo or batch these calls.
		/// </summary>
		private void ReadingStateChanged(object sender, ReadingEnableStateChangedArgs e)
		{
			string cmd = "DisableChannel";
			if(e.enabled)
				cmd = "EnableChannel";
			Parameters p = new Parameters();
			p.Add("channel",e.chan);
			p.Add("probeid",e.id);
			if(_wolfactionprocessor != null)
				_wolfactionprocessor.WolfCoreProcessor.SafeFunctionCallAndUpdateStatus("Probe",cmd,p);

		}

		/// <summary>
		/// Disables itself first so it runs once. Check changes made before this tick reach no
		/// listener.
		/// </summary>
		private void timerInit_Tick(object sender, System.EventArgs e)
		{
			timerInit.Enabled = false;
			viewReadingsBar1.ReadingEnableStateChanged += new ReadingEnableStateChangedHandler(ReadingStateChanged);
		}


		private void ViewReadingsDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			_wolfcaptionbar.EndInput();
		}


		/// <summary>
		/// The caption bar has no buttons, so the dialog closes through OK, which sets the result,
		/// or through Cancel, whose result is set in the designer.
		/// </summary>
		public void SetupWolfDialog()
		{
			WolfFormStyles.SetStyle(this);
			WolfFormStyles.ExpandLaptopSize(this,WolfFormStyles.ExpandMode.WidenAndHeightenABit);
			WolfFormStyles.SetWorkingClientSize(this,panelWolfDialog,3);
			_wolfcaptionbar = new WolfCaptionBar(this,panelWolfDialog,false,WolfCaptionBar.ButtonType.None);
			WolfFormStyles.SetButtonText(buttonCancel, WolfFormStyles.ButtonText.Cancel, false);
			WolfFormStyles.SetButtonText(buttonClose, WolfFormStyles.ButtonText.Ok, false);
			WolfButtonLayout layout = new WolfButtonLayout(panelWolfDialog);
			layout.AddButton(buttonCancel);
			layout.AddButton(buttonClose);
			layout.Layout();
		}

		private void ViewReadingsDialog_Resize(object sender, EventArgs e)
		{
			LayoutSize(ClientSize);
		}
		/// <summary>
		/// dh is the form's height beyond the working panel. The list panel takes the rest of the
		/// panel above the buttons. For example, Height 360 and panel height 331 give dh 29; with
		/// 28-pixel buttons the list is 331-28-29-3 = 271 high. The buttons are then laid out
		/// again.
		/// </summary>
		public void LayoutSize(Size sz)
		{
			WolfFormStyles.SetWorkingClientSize(this,panelWolfDialog,2);
			int dh = Height - panelWolfDialog.Height;
			// set the locations
			panelList.Size = new Size(panelWolfDialog.Width-2,panelWolfDialog.Height - buttonClose.Height - dh - 3);
			panelList.Dock = DockStyle.Top;
			viewReadingsBar1.Dock = DockStyle.Fill;
			WolfButtonLayout layout = new WolfButtonLayout(panelWolfDialog);
			layout.AddButton(buttonCancel);
			layout.AddButton(buttonClose);
			layout.Layout();
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
		private void InitializeComponent()
		{
			this.viewReadingsBar1 = new com.PrineRex.WolfSenseUserInterface.ViewReadingsBar();
			this.panelList = new System.Windows.Forms.Panel();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.timerInit = new System.Windows.Forms.Timer();
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.panelList.SuspendLayout();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			// 
			// viewReadingsBar1
			// 
			this.viewReadingsBar1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.viewReadingsBar1.Location = new System.Drawing.Point(0, 0);
			this.viewReadingsBar1.Name = "viewReadingsBar1";
			this.viewReadingsBar1.Size = new System.Drawing.Size(327, 179);
			this.viewReadingsBar1.TabIndex = 0;
			// 
			// panelList
			// 
			this.panelList.Controls.Add(this.viewReadingsBar1);
			this.panelList.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelList.Location = new System.Drawing.Point(0, 0);
			this.panelList.Name = "panelList";
			this.panelList.Size = new System.Drawing.Size(327, 179);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(174, 300);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 28);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			// 
			// buttonClose
			// 
			this.buttonClose.Location = new System.Drawing.Point(252, 300);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(72, 28);
			this.buttonClose.TabIndex = 0;
			this.buttonClose.Text = "OK";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// timerInit
			// 
			this.timerInit.Tick += new System.EventHandler(this.timerInit_Tick);
			// 
			// panelWolfDialog
			// 
			this.panelWolfDialog.Controls.Add(this.buttonClose);
			this.panelWolfDialog.Controls.Add(this.panelList);
			this.panelWolfDialog.Controls.Add(this.buttonCancel);
			this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(327, 331);
			// 
			// ViewReadingsDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(334, 340);
			this.ControlBox = false;
			this.Controls.Add(this.panelWolfDialog);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ViewReadingsDialog";
			this.Text = "View Readings";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ViewReadingsDialog_Closing);
			this.panelList.ResumeLayout(false);
			this.panelWolfDialog.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
