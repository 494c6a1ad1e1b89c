/*
 * Builds and shows a modal message dialog that can also ask the user to pick one entry from a
 * list. The static helpers turn a caption enum into title text and a voice-over choice, build the
 * form, play a sound through AudioFeedback and show the form over the parent. TryToDisplayMessage
 * first checks a per-code "don't show again" flag in the "DontShows" registry section, and the
 * button handlers write that flag when the check box is ticked. The constructor sizes the window
 * from the screen, lays out the buttons for the chosen set and starts a timer that cancels the
 * dialog if nobody answers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Each instance is shown once with ShowDialog. The result is the DialogResult set by a button
	/// or by the timer, plus Selection for list dialogs.
	/// </summary>
	public class WolfMessageBox : Form
	{
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private Panel panelWolfDialog;
		private MultiPlatformTextDisplay TextDisplay1;

		/// <summary>
		/// OK shows only button1. The other two sets pair button2 (No or Cancel) with button1 (Yes
		/// or OK).
		/// </summary>
		public enum MessageButtons
		{
			OK,
			YesNo,
			CancelOK
		}
		/// <summary>
		/// Only chooses the fallback sound in AudioFeedback when no voice-over is set; it does not
		/// change the layout.
		/// </summary>
		public enum MessageType
		{
			Error,
			Info,
			Warning,
			Question
		}

		/// <summary>
		/// Information shares Info's value, so both give the title "Info". Blank, or any value
		/// without a case in GenericCaption, gives an empty title.
		/// </summary>
		public enum GenericCaptions
		{
			Error,
			Info,
			Information = Info,
			Warning,
			Confirm,
			Selection,
			Blank,
		}

		/// <summary>
		/// Reads the flag stored under this code by DontShow or SetNoShow. A missing entry counts
		/// as false, so a code never seen before may be shown.
		/// </summary>
		public static bool CanShow(string code)
		{
			WolfRegistry wr = new WolfRegistry("DontShows");
			return !wr.GetRegistryBool(code, false);
		}

		/// <summary>
		/// Removes the stored flag so CanShow returns true again. The result is the inverse of what
		/// DeleteEntry reports.
		/// </summary>
		public static bool ClearNoShow(string code)
		{
			WolfRegistry wr = new WolfRegistry("DontShows");
			return !wr.DeleteEntry(code);
		}

		/// <summary>
		/// Writes the flag directly: true suppresses later TryToDisplayMessage calls with this
		/// code, and false lets them show.
		/// </summary>
		public static void SetNoShow(string code, bool b)
		{
			WolfRegistry wr = new WolfRegistry("DontShows");
			wr.WriteRegistryItem(code, b);
		}

		/// <summary>
		/// Only Confirm and Error get a spoken prompt. Every other caption maps to Mute, which
		/// makes AudioFeedback fall back to the sound for the message type.
		/// </summary>
		private static VoiceOver.VoiceOverTypes GetVoiceOverFromCaption(GenericCaptions caption)
		{
			VoiceOver.VoiceOverTypes vo = VoiceOver.VoiceOverTypes.Mute;

			if (caption == WolfMessageBox.GenericCaptions.Confirm)
			{
				vo = VoiceOver.VoiceOverTypes.PleaseConfirm;
			}
			if (caption == WolfMessageBox.GenericCaptions.Error)
			{
				vo = VoiceOver.VoiceOverTypes.ErrorHasOccurred;
			}

			return vo;
		}

		private static string GenericCaption(GenericCaptions gc)
		{
			string str = "";

			switch (gc)
			{
				case GenericCaptions.Confirm:
					str = "Confirm";
					break;
				case GenericCaptions.Error:
					str = "Error";
					break;
				case GenericCaptions.Info:
					str = "Info";
					break;
				case GenericCaptions.Warning:
					str = "Warning";
					break;
				case GenericCaptions.Selection:
					str = "Select";
					break;
			}

			return str;
		}


		/// <summary>
		/// Looks the message text up by resource key. The overload below also passes a fallback
		/// text to the lookup.
		/// </summary>
		public static DialogResult DisplayMessageByResource(Form parent, string messageresource, GenericCaptions caption, MessageType type, MessageButtons buttons)
		{
			string str = GlobalResources.Resource.Lookup(messageresource);
			string strcaption = GenericCaption(caption);
			VoiceOver.VoiceOverTypes aut = GetVoiceOverFromCaption(caption);

			return DisplayMessage(parent, str, strcaption, type, buttons, aut);
		}

		public static DialogResult DisplayMessageByResource(Form parent, string messageresource, string backup, GenericCaptions caption, MessageType type, MessageButtons buttons)
		{
			string str = GlobalResources.Resource.Lookup(messageresource, backup);
			string strcaption = GenericCaption(caption);
			VoiceOver.VoiceOverTypes aut = GetVoiceOverFromCaption(caption);

			return DisplayMessage(parent, str, strcaption, type, buttons,aut);
		}

		public static DialogResult DisplayMessage(Form parent, string message, GenericCaptions caption, MessageType type, MessageButtons buttons)
		{
			string strcaption = GenericCaption(caption);
			VoiceOver.VoiceOverTypes aut = GetVoiceOverFromCaption(caption);

			return DisplayMessage(parent, message, strcaption, type, buttons, aut);
		}


		/// <summary>
		/// When the code is suppressed, returns Ignore without building the form or playing any
		/// sound. Otherwise it works like DisplayMessage, but it passes the code so the check box
		/// appears.
		/// </summary>
		public static DialogResult TryToDisplayMessage(Form parent, string message, GenericCaptions caption, MessageType type, MessageButtons buttons, string code)
		{
			if (!CanShow(code))
			{
				return DialogResult.Ignore;
			}

			string strcaption = GenericCaption(caption);
			VoiceOver.VoiceOverTypes aut = GetVoiceOverFromCaption(caption);
			WolfMessageBox wsmb = new WolfMessageBox(message, strcaption, type, buttons, null, 0, code);
			// quickly adjust the audio so that look from within the code will use it
			wsmb.StartPosition = FormStartPosition.CenterParent;
			wsmb.AudioQueue = aut;

			// AudioQueue has to be set before this call, because AudioFeedback reads it to choose
			// between the voice-over and the type sound.
			wsmb.AudioFeedback(type);
			wsmb.FormBorderStyle = FormBorderStyle.FixedDialog;
			return wsmb.ShowDialog(parent);
		}

		public int Selection
		{
			get
			{
				return _selected;
			}
		}


		/// <summary>
		/// Returns -1 when the user cancels, and also when the five-minute auto-dismiss fires,
		/// because both leave DialogResult.Cancel. The constructor has already sized the form, so
		/// the extra 100 pixels go on top of that size.
		/// </summary>
		public static int DisplayGenericCombo(Form parent, string message, GenericCaptions caption, string[] items, int def)
		{
			string strcaption = GenericCaption(caption);

			WolfMessageBox wsmb = new WolfMessageBox(message, strcaption, WolfMessageBox.MessageType.Question, MessageButtons.CancelOK, items, def, null);
			wsmb.AudioFeedback(WolfMessageBox.MessageType.Question);
			wsmb.StartPosition = FormStartPosition.CenterParent;
			wsmb.AutoScaleMode = AutoScaleMode.Font;
			wsmb.Height += 100;
			wsmb.FormBorderStyle = FormBorderStyle.FixedDialog;

			if (wsmb.ShowDialog(parent) == DialogResult.Cancel)
			{
				return -1;
			}
			else
			{
				// button1_Click copied this from the combo box's SelectedIndex, so it can itself
				// be -1 if no entry was selected.
				return wsmb.Selection;
			}
	
		}

		/// <summary>
		/// Stays -1 until OK is pressed on an OK or CancelOK dialog.
		/// </summary>
		private int _selected = -1;

		public static DialogResult DisplayMessage(Form parent, string message, string caption, MessageType type, MessageButtons buttons)
		{
			return DisplayMessage(parent, message, caption, type, buttons, VoiceOver.VoiceOverTypes.Mute);
		}

		/// <summary>
		/// A voice-over other than Mute replaces the type sound. Mute keeps the type sound.
		/// </summary>
		public static DialogResult DisplayMessage(Form parent, string message, string caption, MessageType type, MessageButtons buttons, VoiceOver.VoiceOverTypes voiceover)
		{
			WolfMessageBox wsmb = new WolfMessageBox(message, caption, type, buttons, null, 0, null);
			// quickly adjust the audio so that look from within the code will use it
			wsmb.AudioQueue = voiceover;

			wsmb.AudioFeedback(type);
			wsmb.StartPosition = FormStartPosition.CenterParent;
			wsmb.FormBorderStyle = FormBorderStyle.FixedDialog;
			return wsmb.ShowDialog(parent);
		}


		private string _dontshowcode = "";
		private VoiceOver.VoiceOverTypes _voiceover;
		/// <summary>
		/// Runs only while the dialog is open: the Closing handler stops it, and its own tick stops
		/// it before cancelling.
		/// </summary>
		private  Timer _autodismiss = new Timer();

		/// <summary>
		/// InitializeComponent must run before any control is touched. The sizing steps read Width,
		/// Height and ClientRectangle from the designer layout before overwriting them.
		/// </summary>
		public WolfMessageBox(string message, string caption, MessageType type, MessageButtons buttons, string[] comboitems, int def, string dontshowcode)
		{
			_buttons = buttons;
			_dontshowcode = dontshowcode;

			new UniversalInputPanel(this);

			InitializeComponent();

			Closing += new System.ComponentModel.CancelEventHandler(WolfMessageBox_Closing);

			// tick every minute, if active close and show cancel
			_autodismiss.Interval = 60000;
			_autodismiss.Tick += new System.EventHandler(_autodismiss_Tick);
			// OK dialogs close themselves after 60000 ms. Yes/No and Cancel/OK dialogs wait 5 * 60
			// * 1000 = 300000 ms, five minutes.
			if (_buttons == MessageButtons.OK)
			{
				_autodismiss.Enabled = true;
				_autodismiss.Interval = 60000;
			}
			else
			{
				_autodismiss.Enabled = true;
				_autodismiss.Interval = 5 * 60 * 1000;
			}


			checkBoxNoShow.Font=FontManager.GetSpecializedFont(8, FontStyle.Regular);
			// The platform check sets the check box's final font; both branches replace the
			// specialized font set on the line before.
			if (WolfSensePlatform.IsWinCE())
			{
				checkBoxNoShow.Font = FontManager.GetFont(FontManager.FontSize.XSmall);
			}
			else
			{
				checkBoxNoShow.Font = FontManager.GetFont(FontManager.FontSize.Small);
			}
			// Without a code there is nothing to store, so the check box is hidden and unchecked,
			// and DontShow writes nothing.
			if (dontshowcode == null || dontshowcode.Length <= 0)
			{
				checkBoxNoShow.Checked = false;
				checkBoxNoShow.Visible = false;
			}

			if (comboitems == null)
			{
				label1.Visible = false;
				comboBox1.Visible = false;
				TextDisplay1.Visible = true;
			}
			else
			{
				// In list mode the message goes into label1 above the combo box, and the
				// multi-line text display is hidden.
				WolfRegistry wr = new WolfRegistry("UI");

				label1.Visible = true;
				label1.Text = message;
				comboBox1.Visible = true;
				int xres=(int)wr.GetRegistryItem("bigfonts", 0);

				// The smaller XLarge font is used only when WSLAPConfig is set and bigfonts is
				// zero or below. Any other combination gets XXXLarge.
				if (wr.GetRegistryBool("WSLAPConfig", false) && xres<=0)
				{
					comboBox1.Font = FontManager.GetFont(FontManager.FontSize.XLarge);
				}
				else
				{
					comboBox1.Font = FontManager.GetFont(FontManager.FontSize.XXXLarge);
				}
				int combowidth = 0;

				TextDisplay1.Visible = false;

				comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;

				// Setting SelectedIndex throws when def lies outside -1 to count-1. The empty
				// catch swallows this, so the dialog still opens with every item listed.
				try
				{
					foreach (string str in comboitems)
					{
						comboBox1.Items.Add(str);
						if (str.Length > combowidth)
						{
							combowidth = str.Length;
						}
					}
					comboBox1.SelectedIndex = def;
				}

				catch
				{
				}

			}

			Text = caption;
			TextDisplay1.Text = message;

			TextDisplay1.CutOff = 150;


			// Starts from a third of the working area in each direction, but never smaller than
			// the designed form. For example, a 640 by 480 area gives 213 by 160.
			int w = Screen.PrimaryScreen.WorkingArea.Width / 3;
			int h = Screen.PrimaryScreen.WorkingArea.Height / 3;

			if (h < Height)
			{
				h = Height;
			}
			if (w < Width)
			{
				w = Width;
			}


			// Short messages get a third less height, so 160 becomes 160 - 53 = 107. This step can
			// go below the designed height.
			if (message.Length < 100)
			{
				h = h - h / 3;
			}


			int heightclient = ClientRectangle.Height;
			int heightdiff = Height - heightclient;

			// heightdiff is the non-client height (caption and borders). It is treated as at least
			// 34 pixels, which shrinks the text area on windows with thin or no borders.
			if (heightdiff < 34)
			{
				heightdiff = 34;
			}



			int widthclient = ClientRectangle.Width;
			int widthdiff = Width - widthclient;

			Width = w;
			Height = h;


			// With h = 160 and heightdiff = 34, the text area is 160 - 35 - 34 - 13 = 78 pixels
			// tall.
			TextDisplay1.Height = h - 35 - heightdiff - 13;

			// The panel fills the client area less a 5 pixel margin on each axis.
			panelWolfDialog.Width = w - widthdiff - 5;
			panelWolfDialog.Height = h - heightdiff - 5;

			// style

			WolfFormStyles.SetStyle(this);

			//add caption bar

			WolfCaptionBar wcb = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.None);

			wcb.AutoSetControlWidth(TextDisplay1);
			wcb.AutoSetControlWidth(comboBox1);
			wcb.AutoSetControlWidth(label1);

			WolfButtonLayout wbl = new WolfButtonLayout(panelWolfDialog);

			// The check box joins the button row ahead of the buttons, and only when a code was
			// given.
			if (dontshowcode != null && dontshowcode.Length > 0)
			{
				wbl.AddButton(checkBoxNoShow, 215);
			}
			// For the two-button sets, button2 is added before button1. button1 always yields OK
			// or Yes.
			if (_buttons == MessageButtons.OK)
			{
				button2.Visible = false;

				WolfFormStyles.SetButtonText(button1, WolfFormStyles.ButtonText.Ok, false);
				wbl.AddButton(button1);
			}
			if (buttons == MessageButtons.CancelOK)
			{
				WolfFormStyles.SetButtonText(button2, WolfFormStyles.ButtonText.Cancel, false);
				WolfFormStyles.SetButtonText(button1, WolfFormStyles.ButtonText.Ok, false);
				wbl.AddButton(button2);
				wbl.AddButton(button1);
			}

			if (buttons == MessageButtons.YesNo)
			{
				WolfFormStyles.SetButtonText(button2, WolfFormStyles.ButtonText.No, false);
				WolfFormStyles.SetButtonText(button1, WolfFormStyles.ButtonText.Yes, false);
				wbl.AddButton(button2);
				wbl.AddButton(button1);
			}


			wbl.Layout();
		}


		/// <summary>
		/// Stops the timer so a tick cannot fire after the dialog has closed.
		/// </summary>
		private void WolfMessageBox_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			_autodismiss.Enabled = false;
		}

		/// <summary>
		/// Setting DialogResult on a modal form closes it, so an unanswered dialog ends as Cancel.
		/// DontShow is not called here, so a timed-out dialog never records suppression.
		/// </summary>
		private void _autodismiss_Tick(object sender, System.EventArgs e)
		{
			_autodismiss.Enabled = false;
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Records suppression first, for every button set. For OK and CancelOK it copies the combo
		/// box index even when the combo box is hidden; YesNo gives Yes.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			DontShow();
			if (_buttons == MessageButtons.OK)
			{
				_selected = comboBox1.SelectedIndex;
				DialogResult = DialogResult.OK;
				return;
			}
			if (_buttons == MessageButtons.CancelOK)
			{
				_selected = comboBox1.SelectedIndex;

				DialogResult = DialogResult.OK;
				return;
			}
			if (_buttons == MessageButtons.YesNo)
			{
				DialogResult = DialogResult.Yes;
				return;
			}
		}

		public VoiceOver.VoiceOverTypes AudioQueue
		{
			set
			{
				_voiceover = value;
			}
		}

		/// <summary>
		/// A voice-over set through AudioQueue wins. Otherwise the message type picks the sound;
		/// Warning plays the same Error sound as Error, but with a different second argument.
		/// </summary>
		public void AudioFeedback(MessageType type)
		{
			if (_voiceover == VoiceOver.VoiceOverTypes.Mute)
			{
				if (type == MessageType.Error)
				{
					VoiceOver.Play(VoiceOver.VoiceOverTypes.Error, false);
				}
				if (type == MessageType.Info)
				{
					VoiceOver.Play(VoiceOver.VoiceOverTypes.Notification, true);
				}
				if (type == MessageType.Question)
				{
					VoiceOver.Play(VoiceOver.VoiceOverTypes.PleaseConfirm, true);
				}
				if (type == MessageType.Warning)
				{
					VoiceOver.Play(VoiceOver.VoiceOverTypes.Error, true);
				}
			}
			else
			{
				VoiceOver.Play(_voiceover, false);
			}
		}

		/// <summary>
		/// button2 is visible only for CancelOK and YesNo, where it gives Cancel or No.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			DontShow();
			if (_buttons == MessageButtons.CancelOK)
			{
				DialogResult = DialogResult.Cancel;
				return;
			}
			if (_buttons == MessageButtons.YesNo)
			{
				DialogResult = DialogResult.No;
				return;
			}
		}

		/// <summary>
		/// Writes true under the code only when a code exists and the box is ticked. After that,
		/// CanShow returns false for that code.
		/// </summary>
		private void DontShow()
		{
			if (_dontshowcode != null && _dontshowcode.Length > 0 && checkBoxNoShow.Checked)
			{
				WolfRegistry wr = new WolfRegistry("DontShows");
				wr.WriteRegistryItem(_dontshowcode, true);
			}
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private System.Windows.Forms.CheckBox checkBoxNoShow;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.Label label1;

		private MessageButtons _buttons;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.checkBoxNoShow = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.TextDisplay1 = new MultiPlatformTextDisplay();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(252, 88);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(72, 31);
			this.button1.TabIndex = 1;
			this.button1.Text = "button1";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(174, 88);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(72, 31);
			this.button2.TabIndex = 2;
			this.button2.Text = "button2";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// panelWolfDialog
			// 
			this.panelWolfDialog.Controls.Add(this.checkBoxNoShow);
			this.panelWolfDialog.Controls.Add(this.label1);
			this.panelWolfDialog.Controls.Add(this.comboBox1);
			this.panelWolfDialog.Controls.Add(this.TextDisplay1);
			this.panelWolfDialog.Controls.Add(this.button1);
			this.panelWolfDialog.Controls.Add(this.button2);
			this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(332, 126);
			// 
			// checkBoxNoShow
			// 
			this.checkBoxNoShow.Location = new System.Drawing.Point(3, 99);
			this.checkBoxNoShow.Name = "checkBoxNoShow";
			this.checkBoxNoShow.Size = new System.Drawing.Size(128, 20);
			this.checkBoxNoShow.TabIndex = 5;
			this.checkBoxNoShow.Text = "Don\'t Show Again";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(15, 18);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(295, 20);
			this.label1.Text = "label1";
			// 
			// comboBox1
			// 
			this.comboBox1.Location = new System.Drawing.Point(15, 41);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(295, 23);
			this.comboBox1.TabIndex = 4;
			// 
			// TextDisplay1
			// 
			this.TextDisplay1.Location = new System.Drawing.Point(0, 0);
			this.TextDisplay1.Name = "TextDisplay1";
			this.TextDisplay1.Size = new System.Drawing.Size(332, 82);
			this.TextDisplay1.TabIndex = 3;
			// 
			// WolfMessageBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(339, 133);
			this.ControlBox = false;
			this.Controls.Add(this.panelWolfDialog);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WolfMessageBox";
			this.Text = "Info";
			this.panelWolfDialog.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


	}
}
