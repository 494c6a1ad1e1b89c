/*
 * Shows a feature-tip dialog whose text and optional image come from Help, keyed by a tip number
 * kept in the "UI" registry section. ShowWelcome tells the caller whether a stored snooze date has
 * passed. The constructor lays the controls out for the current platform, reads the saved tip
 * number, loads that tip, and starts a timer that closes the dialog on its own. Every way of
 * closing runs Welcome_Closing, which saves the next tip number and, if the box is ticked, a
 * snooze date.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Cryptography;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class Welcome : Form, IWolfDialog 
	{
		private Font _thefont;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelWolfDialog;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.CheckBox checkBoxDontShow;
		private MultiPlatformTextDisplay multiPlatformTextDisplay1;
		private TransparentIconHolder transparentIconHolder1;
		private System.Windows.Forms.Panel panelInfo;
		private System.Windows.Forms.LinkLabel linkLabelNextTip;

		public static bool ShowWelcome()
		{
			WolfRegistry _registry=new WolfRegistry("UI");
			// With no stored date the default is a time read just before the comparison, which is
			// never later than Now, so the dialog is shown.
			DateTime dummy=System.DateTime.Now;
			DateTime snoozed=_registry.ReadRegistryDate("fshoweatureinfoondate",dummy);
			if (snoozed>DateTime.Now) return false;
			return true;
		}
		
		private int _tipno=1;

		/// <summary>
		/// 	Constructor.
		/// </summary>
		public Welcome()
		{
			//
			// 	Required for Windows Form Designer support
			// 
			InitializeComponent();
			// Must follow InitializeComponent, since it sizes and places the controls created
			// there.
			SetupWolfDialog();
			WolfRegistry _registry=new WolfRegistry("UI");
			// Starts at the number the last Closing saved, which is one past the tip shown last
			// time.
			_tipno=(int)_registry.GetRegistryItem("lasttip",1);
			
			_thefont=FontManager.GetFont(FontManager.FontSize.Small);
			multiPlatformTextDisplay1.Font=_thefont;
			multiPlatformTextDisplay1.CutOff=300;
			this.Text="Feature Info";
			LoadTip();

			transparentIconHolder1.TransparancyColor=Color.White;
			transparentIconHolder1.BackColor=BackColor;

			// Left alone for 30 seconds, the dialog closes itself with OK. Next Tip turns the
			// timer off and on again, so each new tip gets a full 30 seconds.
			_autokiller.Interval=30000;
			_autokiller.Tick+=new EventHandler(_autokiller_Tick);
			_autokiller.Enabled=true;
		}
		private Timer _autokiller=new Timer();

		private void _autokiller_Tick(object sender, EventArgs e)
		{
			FinalCleanUp();
			DialogResult=DialogResult.OK;
		}
		


		/// <summary>
		/// Stops and disposes the auto-close timer before the OK closes below.
		/// </summary>
		public void FinalCleanUp()
		{
			_autokiller.Enabled=false;
			_autokiller.Dispose();
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			FinalCleanUp();
			DialogResult=DialogResult.OK;
		}

		private WolfCaptionBar _wolfcaptionbar;

		public void SetupWolfDialog()
		{
			// On WolfPC the form is first fixed at 400 by 400 and fitted to the work area, and
			// only then is the dialog client size applied.
			if (WolfSensePlatform.Platform==Platform.WolfPC)
			{
				Width=400;
				Height=400;
				WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog,WolfFormStyles.WorkingAreaSetting.WorkArea);
			}
			
			WolfFormStyles.SetStyle(this);
			WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, WolfFormStyles.WorkingAreaSetting.Dialog);
			_wolfcaptionbar=new WolfCaptionBar(this,panelWolfDialog,false,WolfCaptionBar.ButtonType.Close);
			_wolfcaptionbar.CaptionButtonClicked+=new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);
			_wolfcaptionbar.AutoSetControlWidth(multiPlatformTextDisplay1);
			_wolfcaptionbar.AutoSetControlWidth(panelInfo);
			// Right-aligns the link 8 pixels inside panelInfo's right edge. With the designer
			// sizes (X 3, width 221, link width 72) it lands at x 144.
			linkLabelNextTip.Location=new Point(panelInfo.Width+panelInfo.Location.X-linkLabelNextTip.Size.Width-8,linkLabelNextTip.Location.Y);

			WolfFormStyles.SetButtonText(this.buttonOK,WolfFormStyles.ButtonText.Close,false);

			// WolfPC returns here and leaves the check box where the designer placed it.
			if (WolfSensePlatform.Platform==Platform.WolfPC)
			{
				WolfButtonLayout wolflayout=new WolfButtonLayout(panelWolfDialog);
				wolflayout.AddButton(buttonOK);
				wolflayout.Layout();
				return;
			}

			buttonOK.Visible=true;
			_wolfcaptionbar.AutoSetControlWidth(checkBoxDontShow);
			
			// Off WolfPC the box sits 30 pixels above the panel bottom. BringToFront keeps OK
			// above any control that overlaps it.
			checkBoxDontShow.Location=new Point(5,panelWolfDialog.Height-30);
			WolfButtonLayout _buttonlayout=new WolfButtonLayout(panelWolfDialog);
			_buttonlayout.AddButton(buttonOK);
			

			_buttonlayout.Layout();
			buttonOK.BringToFront();
		}

		private void LoadTip()
		{
			// Text and image share the key "tip" plus the number. N0 gives no decimals, but
			// numbers of 1000 and up gain the culture's group separator.
			string tip=Help.Get("tip"+_tipno.ToString("N0"));
			// A missing tip wraps back to tip 1, so Next Tip cycles through however many tips Help
			// holds.
			if (tip==null)
			{
				_tipno=1;
				tip=Help.Get("tip"+_tipno.ToString("N0"));
			}
			// If even tip 1 is missing, the dialog is marked Cancel and no text is shown.
			if (tip==null)
			{
				tip="Tips not found!";
				this.DialogResult=DialogResult.Cancel;
				return;
			}

			multiPlatformTextDisplay1.Text=tip;
			
			Image i=Help.GetImage("tip"+_tipno.ToString("N0"));
			if (i!=null)
			{
				transparentIconHolder1.Size=i.Size;
				transparentIconHolder1.Image=i;
				// Centres the image vertically in panelInfo. An image taller than the panel gives
				// a negative offset, which is clamped to 0.
				int ypos=(panelInfo.Height-i.Height)/2;
				if (ypos<1) ypos=0;
				transparentIconHolder1.Location=new Point(3, ypos);
			}
			transparentIconHolder1.Visible=(i!=null);
		}
		private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
		{
			DialogResult=DialogResult.OK;
			return;
		}

		private void Welcome_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			_autokiller.Enabled=false;
			WolfRegistry _registry=new WolfRegistry("UI");
			// ShowWelcome compares the date written here against Now.
			if (checkBoxDontShow.Checked)
			{
				// The snooze lasts 45 days.
				System.TimeSpan snoozeperiod=new System.TimeSpan(45,0,0,0);			
				DateTime snooze=System.DateTime.Now+snoozeperiod;
				_registry.WriteRegistryDate("fshoweatureinfoondate",snooze);		
			}
			// Saves the following tip number, so the next opening shows a different tip.
			_registry.WriteRegistryItem("lasttip",_tipno+1);
		}

		private void linkLabelNextTip_Click(object sender, System.EventArgs e)
		{
			_autokiller.Enabled=false;
			_tipno++;
			LoadTip();
			_autokiller.Enabled=true;
		}

		private void checkBoxDontShow_CheckStateChanged(object sender, System.EventArgs e)
		{
			// Off WolfPC, any change to the box closes the dialog at once, and Closing then
			// records the snooze if the box was ticked.
			if (WolfSensePlatform.Platform==Platform.WolfPC) return;
			DialogResult=DialogResult.OK;
		}

		/// <summary>
		/// 	The clean up code.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components!=null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.panelInfo = new System.Windows.Forms.Panel();
			this.linkLabelNextTip = new System.Windows.Forms.LinkLabel();
			this.transparentIconHolder1 = new TransparentIconHolder();
			this.multiPlatformTextDisplay1 = new MultiPlatformTextDisplay();
			this.buttonOK = new System.Windows.Forms.Button();
			this.checkBoxDontShow = new System.Windows.Forms.CheckBox();
			this.panelWolfDialog.SuspendLayout();
			this.panelInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelWolfDialog
			// 
			this.panelWolfDialog.Controls.Add(this.panelInfo);
			this.panelWolfDialog.Controls.Add(this.multiPlatformTextDisplay1);
			this.panelWolfDialog.Controls.Add(this.buttonOK);
			this.panelWolfDialog.Controls.Add(this.checkBoxDontShow);
			this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(227, 282);
			// 
			// panelInfo
			// 
			this.panelInfo.Controls.Add(this.linkLabelNextTip);
			this.panelInfo.Controls.Add(this.transparentIconHolder1);
			this.panelInfo.Location = new System.Drawing.Point(3, 173);
			this.panelInfo.Name = "panelInfo";
			this.panelInfo.Size = new System.Drawing.Size(221, 57);
			// 
			// linkLabelNextTip
			// 
			this.linkLabelNextTip.Location = new System.Drawing.Point(143, 15);
			this.linkLabelNextTip.Name = "linkLabelNextTip";
			this.linkLabelNextTip.Size = new System.Drawing.Size(72, 20);
			this.linkLabelNextTip.TabIndex = 5;
			this.linkLabelNextTip.Text = "Next Tip";
			this.linkLabelNextTip.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.linkLabelNextTip.Click += new System.EventHandler(this.linkLabelNextTip_Click);
			// 
			// transparentIconHolder1
			// 
			this.transparentIconHolder1.Location = new System.Drawing.Point(8, 11);
			this.transparentIconHolder1.Name = "transparentIconHolder1";
			this.transparentIconHolder1.Size = new System.Drawing.Size(29, 32);
			this.transparentIconHolder1.TabIndex = 4;
			// 
			// multiPlatformTextDisplay1
			// 
			this.multiPlatformTextDisplay1.Location = new System.Drawing.Point(3, 3);
			this.multiPlatformTextDisplay1.Name = "multiPlatformTextDisplay1";
			this.multiPlatformTextDisplay1.Size = new System.Drawing.Size(221, 169);
			this.multiPlatformTextDisplay1.TabIndex = 3;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(146, 235);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(72, 44);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "Close";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// checkBoxDontShow
			// 
			this.checkBoxDontShow.Location = new System.Drawing.Point(3, 247);
			this.checkBoxDontShow.Name = "checkBoxDontShow";
			this.checkBoxDontShow.Size = new System.Drawing.Size(137, 20);
			this.checkBoxDontShow.TabIndex = 1;
			this.checkBoxDontShow.Text = "Snooze Messages";
			this.checkBoxDontShow.CheckStateChanged += new System.EventHandler(this.checkBoxDontShow_CheckStateChanged);
			// 
			// Welcome
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(638, 455);
			this.Controls.Add(this.panelWolfDialog);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Welcome";
			this.Text = "Welcome";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Welcome_Closing);
			this.panelWolfDialog.ResumeLayout(false);
			this.panelInfo.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
