using System;
using System.Drawing;
using System.Windows.Forms;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The caption dialog. Given a text, it edits that text and Value gives the result. Given a
	/// photo or video file, it edits that file's caption and saves it on OK, keeping the
	/// caption's time.
	/// </summary>
	public class Caption : Form
	{
		private TextBox textBoxCaption;
		private Button buttonOK;
		private Button buttonCancel;
		private string _mediafile = null;
		private bool _video = false;
		private DateTime _time = DateTime.Now;

		public Caption(string text)
		{
			InitializeComponent();
			textBoxCaption.Text = text ?? "";
		}

		/// <summary>Edits the caption of a photo (video false) or video file.</summary>
		public Caption(string mediafile, bool video, bool readonlycaption)
		{
			InitializeComponent();
			_mediafile = mediafile;
			_video = video;
			string text = video ? Notes.GetVideoCaption(mediafile, out _time) : Notes.GetPhotoCaption(mediafile, out _time);
			textBoxCaption.Text = text ?? "";
			textBoxCaption.ReadOnly = readonlycaption;
		}

		public string Value
		{
			get { return textBoxCaption.Text; }
		}

		private void InitializeComponent()
		{
			textBoxCaption = new TextBox();
			buttonOK = new Button();
			buttonCancel = new Button();
			SuspendLayout();
			textBoxCaption.Multiline = true;
			textBoxCaption.Location = new Point(8, 8);
			textBoxCaption.Size = new Size(284, 100);
			buttonOK.Text = "OK";
			buttonOK.Location = new Point(136, 116);
			buttonOK.Click += new EventHandler(buttonOK_Click);
			buttonCancel.Text = "Cancel";
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(217, 116);
			ClientSize = new Size(300, 148);
			Controls.Add(textBoxCaption);
			Controls.Add(buttonOK);
			Controls.Add(buttonCancel);
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MaximizeBox = false;
			MinimizeBox = false;
			Text = "Caption";
			ResumeLayout(false);
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			if (_mediafile != null && !textBoxCaption.ReadOnly)
			{
				if (_video)
				{
					Notes.WriteVideoCaption(_mediafile, Value, _time);
				}
				else
				{
					Notes.WritePhotoCaption(_mediafile, Value, _time);
				}
			}
			DialogResult = DialogResult.OK;
		}
	}
}
