/*
 * Shows a running alarm report for the probes, refreshed by a timer. The first tick comes 200 ms
 * after construction, and each later tick comes 5 seconds after the previous update ends. Each
 * tick asks for probe status until all probes report ready, puts a stabilization notice first
 * while they are not ready, then fetches the alarm report and shows its lines. The text display
 * fills the form and is laid out again on every resize, and closing stops the timer.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
using com.PrineRex.Utilities;


namespace com.PrineRex.WolfSenseUserInterface
{
	public class AlarmInfo : System.Windows.Forms.Form, IWolfDialog, IActionDialog, IResizableDialog
	{
		private WolfActionProcessor _actionprocessor;
		private WolfCaptionBar _wolfcaptionbar;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Panel panelWolfDialog;
      private System.Windows.Forms.Timer timerUpdate;
      private MultiPlatformTextDisplay multiPlatformTextDisplay1;
		/// <summary>
		/// This latches: once a status reply says all probes are ready, the status call is no
		/// longer made.
		/// </summary>
		private bool _isready = false;

      public AlarmInfo(WolfActionProcessor ap)
      {
         _actionprocessor = ap;

			// Required for Windows Form Designer support
			InitializeComponent();

			SetupWolfDialog();

         // This overrides the designer's 1500 ms so the report appears almost at once; the first
         // tick switches the interval to 5000.
         timerUpdate.Interval = 200;   // For first-time initial immediate.
         timerUpdate.Enabled = true;
         ShowIcon = false;
      }

		public WolfActionProcessor WolfActionProcessor
		{
			set{_actionprocessor = value;}
		}

		public void SetupWolfDialog()
		{ 
			WolfFormStyles.SetStyle(this);  // Form.
			WolfFormStyles.ExpandLaptopSize(this,WolfFormStyles.ExpandMode.WidenMoreAndHeightenABit);
			WolfFormStyles.SetWorkingClientSize(this,panelWolfDialog,3);	//Add space on left/right for some Ipaqs.
			_wolfcaptionbar = new WolfCaptionBar(this,panelWolfDialog,false,WolfCaptionBar.ButtonType.Close);
			_wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);

         multiPlatformTextDisplay1.Dock = DockStyle.Fill;

         FormBorderStyle = FormBorderStyle.Sizable;   // Necessary for SetDesktopBounds to work.
         Size = new Size(720,480);
         // The display is laid out once here at the 720x480 size; the Resize handler added next
         // keeps it in step afterwards.
         LayoutSize(ClientSize);
         Resize += new EventHandler(AlarmInfo_Resize);
		}

      private void AlarmInfo_Resize(object sender, EventArgs e)
      {
         LayoutSize(ClientSize);
      }
      

		private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
		{
			// The caption bar's result becomes this form's result, which ends a modal ShowDialog.
			DialogResult = arg.result;
		}

      private void timerUpdate_Tick(object sender, EventArgs e)
      {
         // The timer is stopped while the calls run and restarted at the end, so the 5-second gap
         // counts from when this update finishes.
         timerUpdate.Enabled = false;
         timerUpdate.Interval = 5000;  // After first time, update every 5 seconds.

         string text = "";

			if(!_isready)
			{
				string checksetupcmd = Function.Encode("Probe","GetStatus",null);

				Response checksetupresponse = _actionprocessor.WolfCoreProcessor.SafeFunctionCall(checksetupcmd);

				if(checksetupresponse.IsOK)
				{
					ProbeStatusDecode psd = new ProbeStatusDecode(checksetupresponse.StructuredData);
					_isready = psd.AllProbesReady;
				}
			}

			if(!_isready)
			{
				text = "Not all parameters are stabilized. Alarms are not issued during stabilization. Average-based alarms will not begin computing until all parameters in probes are stabilized.\r\n\r\n";
			}

         Response response = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe","GetAlarmReport",null);  // Time for screen update.

         // If the report call fails, the display keeps its previous text, so the notice built
         // above is not shown.
         if(response.IsOK)
         {
			   AlarmReportDecode ard = new AlarmReportDecode(response.StructuredDataText);

			   // A null report replaces everything built so far, including the stabilization
			   // notice, with a single error line.
			   if(ard.Report != null) 
			   {
				   foreach(string s in ard.Report)
				   {
					   text += s;
					   text += "\r\n";
				   }
			   }
			   else
				   text = "An error occurred while generating the report.";

           multiPlatformTextDisplay1.Text = text;
         }

         timerUpdate.Enabled = true;
      }

   
		private void AlarmInfo_Closing(object sender, System.ComponentModel.CancelEventArgs e)
      {
         // Stops further ticks, so no probe calls are made after the dialog starts closing.
         timerUpdate.Enabled = false;
      }

      public void LayoutSize(Size sz)
      {
         multiPlatformTextDisplay1.CutOff = 1000;      // Don't bother with text over 1000.
         panelWolfDialog.Size = sz;
         multiPlatformTextDisplay1.Size = sz;
			WolfFormStyles.SetWorkingClientSize(this,panelWolfDialog,3);	//Add space on left/right for some Ipaqs.
      }


		#region Windows Form Designer generated code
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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
         this.panelWolfDialog = new System.Windows.Forms.Panel();
         this.multiPlatformTextDisplay1 = new com.PrineRex.WolfSenseUserInterface.MultiPlatformTextDisplay();
         this.timerUpdate = new System.Windows.Forms.Timer();
         this.panelWolfDialog.SuspendLayout();
         this.SuspendLayout();
         // 
         // panelWolfDialog
         // 
         this.panelWolfDialog.Controls.Add(this.multiPlatformTextDisplay1);
         this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
         this.panelWolfDialog.Name = "panelWolfDialog";
         this.panelWolfDialog.Size = new System.Drawing.Size(241, 291);
         // 
         // multiPlatformTextDisplay1
         // 
         this.multiPlatformTextDisplay1.Location = new System.Drawing.Point(3, 3);
         this.multiPlatformTextDisplay1.Name = "multiPlatformTextDisplay1";
         this.multiPlatformTextDisplay1.Size = new System.Drawing.Size(235, 285);
         this.multiPlatformTextDisplay1.TabIndex = 0;
         // 
         // timerUpdate
         // 
         this.timerUpdate.Interval = 1500;
         this.timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
         // 
         // AlarmInfo
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
         this.AutoScroll = true;
         this.ClientSize = new System.Drawing.Size(248, 298);
         this.ControlBox = false;
         this.Controls.Add(this.panelWolfDialog);
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "AlarmInfo";
         this.Text = "Alarm Info";
         this.Closing += new System.ComponentModel.CancelEventHandler(this.AlarmInfo_Closing);
         this.panelWolfDialog.ResumeLayout(false);
         this.ResumeLayout(false);

		}
		#endregion
	}
}
