/*
 * Lets the user choose whether warnings, alarms or both make a sound, and lets them test the
 * sound. The checkboxes are loaded from the locally stored notification mode when the form is
 * built. On closing they are packed into a mode from 0 to 3 and sent with SetAlarmOptions, and
 * only after that call succeeds is the mode stored locally and the form allowed to close. Any
 * failure cancels the close and shows an error, so the dialog stays open.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using com.PrineRex.Utilities;


namespace com.PrineRex.WolfSenseUserInterface
{
	public class AlarmOptions : System.Windows.Forms.Form, IWolfDialog, IActionDialog
	{
		private WolfActionProcessor _actionprocessor;
		private WolfCaptionBar _wolfcaptionbar;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Panel panelWolfDialog;
      private System.Windows.Forms.Button buttonTestSound;
      private System.Windows.Forms.LinkLabel linkLabelSetVol;
      private System.Windows.Forms.CheckBox checkBoxWarnBeep;
      private System.Windows.Forms.CheckBox checkBoxAlarmBeep;

      public AlarmOptions(WolfActionProcessor ap)
      {
         _actionprocessor = ap;

			// Required for Windows Form Designer support
			InitializeComponent();

			SetupWolfDialog();

         // Notification mode: 1 = warnings, 2 = alarms, 3 = both.
         int setting = (int)(new WolfRegistry("AlarmSettings")).GetRegistryItem("NotificationMode",2);

         // Both boxes start unchecked. With no stored value, the default 2 checks only the alarm
         // box, and 0 or any value other than 1, 2 or 3 leaves both clear.
         checkBoxWarnBeep.Checked = false;
         checkBoxAlarmBeep.Checked = false;

         if(setting == 1 || setting == 3)
            checkBoxWarnBeep.Checked = true;

         if(setting == 2 || setting == 3)
            checkBoxAlarmBeep.Checked = true;

      }

		public WolfActionProcessor WolfActionProcessor
		{
			set{_actionprocessor = value;}
		}

		public void SetupWolfDialog()
		{ 
			WolfFormStyles.SetStyle(this);  // Form.
			WolfFormStyles.ExpandLaptopSize(this,WolfFormStyles.ExpandMode.WidenAndHeightenABit);
			WolfFormStyles.SetWorkingClientSize(this,panelWolfDialog,3);	//Add space on left/right for some Ipaqs.
			_wolfcaptionbar = new WolfCaptionBar(this,panelWolfDialog,false,WolfCaptionBar.ButtonType.Ok);
			_wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);
		}

		private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
		{
			DialogResult = arg.result;
		}

      private void buttonTestSound_Click(object sender, System.EventArgs e)
      {
          // The alarm sound takes precedence when both boxes are checked.
          if (checkBoxAlarmBeep.Checked == true)
              VoiceOver.Play(VoiceOver.VoiceOverTypes.Alarm, false);
          else if (checkBoxWarnBeep.Checked == true)
              VoiceOver.Play(VoiceOver.VoiceOverTypes.Warning, false);

          // With both boxes clear, the alarm sound still plays.
          if (checkBoxWarnBeep.Checked == false && checkBoxAlarmBeep.Checked == false)
              VoiceOver.Play(VoiceOver.VoiceOverTypes.Alarm, false);
      }

      private void linkLabelSetVol_Click(object sender, System.EventArgs e)
      {
         MessageBox.Show("Use the standard built-in volume control to set the volume level. Use the button below to test that the sound is working.","Volume",MessageBoxButtons.OK,MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button1);
      }

		private void AlarmOptions_Closing(object sender, System.ComponentModel.CancelEventArgs e)
      {
         try
         {
            // Later tests override earlier ones: warnings only gives 1, alarms only gives 2, both
            // passes through 1 and 2 to end at 3, and neither stays 0.
            int setting = 0;
            if(checkBoxWarnBeep.Checked)
               setting = 1;
            if(checkBoxAlarmBeep.Checked)
               setting = 2;
            if(checkBoxAlarmBeep.Checked && checkBoxWarnBeep.Checked)
               setting = 3;

 				Parameters parms = new Parameters();
				parms.Add("mode",setting);

				Response response = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe","SetAlarmOptions",parms);

				// The mode is stored locally only after the probe call succeeds, and returning
				// here is the only path that lets the form close.
				if(response.IsOK)
            {
               (new WolfRegistry("AlarmSettings")).WriteRegistryItem("NotificationMode",setting);  // Local setting.
				   return;
            }
         }
         catch{}

         // This is reached on a non-OK response or on any exception, including one from the
         // registry write.
         e.Cancel = true;
         MessageBox.Show("Can not save alarm settings.","Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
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
         this.buttonTestSound = new System.Windows.Forms.Button();
         this.linkLabelSetVol = new System.Windows.Forms.LinkLabel();
         this.checkBoxWarnBeep = new System.Windows.Forms.CheckBox();
         this.checkBoxAlarmBeep = new System.Windows.Forms.CheckBox();
         this.panelWolfDialog.SuspendLayout();
         this.SuspendLayout();
         // 
         // panelWolfDialog
         // 
         this.panelWolfDialog.Controls.Add(this.buttonTestSound);
         this.panelWolfDialog.Controls.Add(this.linkLabelSetVol);
         this.panelWolfDialog.Controls.Add(this.checkBoxWarnBeep);
         this.panelWolfDialog.Controls.Add(this.checkBoxAlarmBeep);
         this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
         this.panelWolfDialog.Name = "panelWolfDialog";
         this.panelWolfDialog.Size = new System.Drawing.Size(241, 291);
         // 
         // buttonTestSound
         // 
         this.buttonTestSound.Location = new System.Drawing.Point(59, 118);
         this.buttonTestSound.Name = "buttonTestSound";
         this.buttonTestSound.Size = new System.Drawing.Size(115, 43);
         this.buttonTestSound.TabIndex = 15;
         this.buttonTestSound.Text = "Test Sound";
         this.buttonTestSound.Click += new System.EventHandler(this.buttonTestSound_Click);
         // 
         // linkLabelSetVol
         // 
         this.linkLabelSetVol.Location = new System.Drawing.Point(19, 197);
         this.linkLabelSetVol.Name = "linkLabelSetVol";
         this.linkLabelSetVol.Size = new System.Drawing.Size(100, 20);
         this.linkLabelSetVol.TabIndex = 14;
         this.linkLabelSetVol.Text = "Set Volume";
         this.linkLabelSetVol.Click += new System.EventHandler(this.linkLabelSetVol_Click);
         // 
         // checkBoxWarnBeep
         // 
         this.checkBoxWarnBeep.Location = new System.Drawing.Point(19, 66);
         this.checkBoxWarnBeep.Name = "checkBoxWarnBeep";
         this.checkBoxWarnBeep.Size = new System.Drawing.Size(175, 20);
         this.checkBoxWarnBeep.TabIndex = 13;
         this.checkBoxWarnBeep.Text = "Sound on Warnings";
         // 
         // checkBoxAlarmBeep
         // 
         this.checkBoxAlarmBeep.Location = new System.Drawing.Point(19, 29);
         this.checkBoxAlarmBeep.Name = "checkBoxAlarmBeep";
         this.checkBoxAlarmBeep.Size = new System.Drawing.Size(194, 20);
         this.checkBoxAlarmBeep.TabIndex = 12;
         this.checkBoxAlarmBeep.Text = "Sound on Alarm";
         // 
         // AlarmOptions
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
         this.AutoScroll = true;
         this.ClientSize = new System.Drawing.Size(248, 298);
         this.ControlBox = false;
         this.Controls.Add(this.panelWolfDialog);
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "AlarmOptions";
         this.Text = "Alarms";
         this.Closing += new System.ComponentModel.CancelEventHandler(this.AlarmOptions_Closing);
         this.panelWolfDialog.ResumeLayout(false);
         this.ResumeLayout(false);

		}
		#endregion
	}
}
