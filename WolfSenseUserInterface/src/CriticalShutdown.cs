/*
 * Shows a modal countdown warning for a critical battery, memory or storage condition, after which
 * the system shuts down or restarts unless the user acts. The constructor builds the message from
 * the condition type, the platform and whether logging is active, then starts a one-second timer.
 * Each tick plays a voice warning and recomputes the seconds left from the creation time. When
 * time runs out the dialog closes with Abort. Pressing Ignore, or the battery recovering in the
 * battery case, closes it with Ignore. The caller acts on the DialogResult.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
  public class CriticalShutdown : System.Windows.Forms.Form, IWolfDialog, IActionDialog
  {
    public enum CriticalShutdownType
    {
      Battery=0,
      Memory=1,
      NAND=2
    }
    /// <summary>
    /// Captured when the form is constructed, not when it is shown, so any delay before display
    /// shortens the visible countdown.
    /// </summary>
    DateTime _startedat = DateTime.Now;
    /// <summary>
    /// Two minutes and one second, so the countdown covers 121 seconds.
    /// </summary>
    TimeSpan _countdownlength = new TimeSpan(0,2,1);
    CriticalShutdownType _type;
    private System.Windows.Forms.Timer timerCountDown;
 
    /// <summary>
    /// Stays "shut down" unless the Memory case changes it to "restart". It is used both in the
    /// message and in the countdown label.
    /// </summary>
    String _verb = "";
    /// <summary>
    /// Starts at 1, so the first tick decrements it to 0 and plays. Later ticks keep it below 1, so
    /// every tick plays the warning.
    /// </summary>
    int _beepcount = 1;
    private WolfActionProcessor _actionprocessor;
    public WolfActionProcessor WolfActionProcessor {set{_actionprocessor = value;}}

    public CriticalShutdown( CriticalShutdownType type, Boolean islogging, WolfActionProcessor ap )
    {
      _actionprocessor = ap;
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      // Must follow InitializeComponent, because it lays out the panel, labels and button that
      // InitializeComponent creates.
      SetupWolfDialog();

      String mess = "";
      _verb = "shut down";
      _type = type;
      if (type == CriticalShutdownType.Battery)
      {
        mess = "The System Battery is critical, please connect to AC power immediately. ";
        this.Text = "Battery Critical";
      }
      if (type == CriticalShutdownType.NAND)
      {
        mess = "System Resources are critical. Continuing to use the system may result in a serious fault. Please contact PrineRex Support with code BR502.";
        this.Text = "System Resources Critical";
      }
      if (type == CriticalShutdownType.Memory)
      {
        this.Text = "Restart Required";
        mess = "The System must restart to complete routine maintenance.";
        if ( WolfSensePlatform.Platform != Platform.WolfSenseHD)
        {
          if (islogging)
          {
            mess += " Your log will resume on restart.";
          }
        }
        _verb = "restart";
      }

      // On WolfSenseHD the message never names the shutdown or restart verb, only that logging
      // stops.
      if (WolfSensePlatform.Platform == Platform.WolfSenseHD)
      {
        mess += " If you are using a tablet and a PrineRex USB Probe adapter, the tablet battery will not recharge but you can continue using the system on AC power.";
        if (islogging)
        {
          mess += "The unit will automatically stop logging if no action is taken.";
        }
      }
      else
      {
        if (islogging)
        {
          mess += "The unit will automatically stop logging and " + _verb + " if no action is taken.";
        }
        else mess += "The unit will automatically " + _verb + " if no action is taken.";
      }

      labelInfo.Text = mess;
      labelCountDown.Text = "";
      timerCountDown.Enabled = true;
    }

    private void buttonIgnore_Click( object sender, EventArgs e )
    {
      timerCountDown.Enabled = false;
      this.DialogResult = System.Windows.Forms.DialogResult.Ignore;
    }

    private void timerCountDown_Tick( object sender, EventArgs e )
    {
      if ( --_beepcount < 1 )
      {
        VoiceOver.Play(VoiceOver.VoiceOverTypes.BatteryLow,true);
      }

      TimeSpan elapsed = DateTime.Now - _startedat;
      // Both values are truncated to whole seconds. For example, at 121.7 seconds elapsed,
      // timeleft is 121 - 121 = 0 and the dialog stays open. At 122.0 seconds it is -1, which
      // triggers Abort.
      int timeleft = (int)_countdownlength.TotalSeconds - (int)elapsed.TotalSeconds;
      // Abort is set only after the remaining time goes below zero; the timer is stopped here,
      // and setting DialogResult on a modal form closes it.
      if (timeleft < 0)
      {
        timeleft = 0;
        timerCountDown.Enabled = false;
        this.DialogResult = DialogResult.Abort;
      }
      labelCountDown.Text = "System will " + _verb + " in " + timeleft.ToString() + " secs.";
      // Runs even on the tick that just set Abort, so a battery recovery seen on that final tick
      // replaces Abort with Ignore.
      if (_type == CriticalShutdownType.Battery)
      {
        if (CheckOnBattery())
        {
          timerCountDown.Enabled = false;
          this.DialogResult = System.Windows.Forms.DialogResult.Ignore;
        }
      }
    }

    /// <summary>
    /// Refreshes the battery reading first so the state is current. It returns true only for a
    /// known state that is neither Critical nor Low.
    /// </summary>
    private bool CheckOnBattery()
    {
      _actionprocessor.Battery.Refresh();
      Battery.BatteryStates state = _actionprocessor.Battery.BatteryState;
      if (state != Battery.BatteryStates.Unknown && state != Battery.BatteryStates.Critical && state != Battery.BatteryStates.Low)
      {
        return true;
      }
      return false;
    }

    protected override void Dispose( bool disposing )
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      // The timer is never added to components, which InitializeComponent does not assign. It
      // therefore needs its own Dispose call.
      if (disposing && timerCountDown != null)
      {
        timerCountDown.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    
    /// <summary>
    /// Method required for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.panelWolfDialog = new System.Windows.Forms.Panel();
      this.buttonIgnore = new System.Windows.Forms.Button();
      this.labelInfo = new System.Windows.Forms.Label();
      this.labelCountDown = new System.Windows.Forms.Label();
      this.timerCountDown = new System.Windows.Forms.Timer();
      this.panelWolfDialog.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelWolfDialog
      // 
      this.panelWolfDialog.Controls.Add(this.labelCountDown);
      this.panelWolfDialog.Controls.Add(this.labelInfo);
      this.panelWolfDialog.Controls.Add(this.buttonIgnore);
      this.panelWolfDialog.Location = new System.Drawing.Point(8, 15);
      this.panelWolfDialog.Name = "panelWolfDialog";
      this.panelWolfDialog.Size = new System.Drawing.Size(234, 266);
      // 
      // buttonIgnore
      // 
      this.buttonIgnore.Location = new System.Drawing.Point(144, 191);
      this.buttonIgnore.Name = "buttonIgnore";
      this.buttonIgnore.Size = new System.Drawing.Size(78, 56);
      this.buttonIgnore.TabIndex = 0;
      this.buttonIgnore.Text = "Ignore";
      this.buttonIgnore.Click += new System.EventHandler(this.buttonIgnore_Click);
      // 
      // labelInfo
      // 
      this.labelInfo.Location = new System.Drawing.Point(3, 0);
      this.labelInfo.Name = "labelInfo";
      this.labelInfo.Size = new System.Drawing.Size(219, 125);
      this.labelInfo.Text = "label1";
      // 
      // labelCountDown
      // 
      this.labelCountDown.Location = new System.Drawing.Point(3, 127);
      this.labelCountDown.Name = "labelCountDown";
      this.labelCountDown.Size = new System.Drawing.Size(222, 20);
      this.labelCountDown.Text = "label2";
      // 
      // timerCountDown
      // 
      this.timerCountDown.Interval = 1000;
      this.timerCountDown.Tick += new System.EventHandler(this.timerCountDown_Tick);
      // 
      // BatteryCritical
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.AutoScroll = true;
      this.ClientSize = new System.Drawing.Size(253, 296);
      this.Controls.Add(this.panelWolfDialog);
      this.Name = "BatteryCritical";
      this.Text = "BatteryCritical";
      this.panelWolfDialog.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    private System.Windows.Forms.Panel panelWolfDialog;
    private System.Windows.Forms.Label labelInfo;
    private System.Windows.Forms.Button buttonIgnore;
    private System.Windows.Forms.Label labelCountDown;
    private System.ComponentModel.IContainer components;
    #endregion

    #region IWolfDialog Members

    WolfCaptionBar _wolfcaptionbar;

    public void SetupWolfDialog()
    {
      WolfFormStyles.SetStyle(this);
      WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenABit);
      WolfFormStyles.SetWorkingClientSize(this, this.panelWolfDialog, 3);

      // Creates a caption bar with no buttons, so Ignore is the only control that closes the
      // dialog early.
      _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.None);
      _wolfcaptionbar.AutoSetControlWidth(labelCountDown);
      _wolfcaptionbar.AutoSetControlWidth(labelInfo);

      WolfButtonLayout wolfbuttonlayout = new WolfButtonLayout(panelWolfDialog);

      wolfbuttonlayout.AddButton(buttonIgnore);
      wolfbuttonlayout.Layout();

    }

    #endregion
  }

}
