using System;
using System.Drawing;
using System.Windows.Forms;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// The small tool window that floats over a photo being annotated (see DrawingAndPhotoForm).
	/// Its buttons raise PictureButtonClicked with the id of what was asked: 1 saves an annotated
	/// copy, 2 changes the photo's caption and 99 deletes the photo. The caption and delete
	/// buttons are there only for a photo.
	/// </summary>
	public class DrawingPadToolWindow : Form
	{
		public const int ButtonAnnotate = 1;
		public const int ButtonCaption = 2;
		public const int ButtonDelete = 99;

		public event PictureButtonClickedHandler PictureButtonClicked;

		public DrawingPadToolWindow(bool photo)
		{
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Text = "Tools";
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.Dock = DockStyle.Fill;
			panel.FlowDirection = FlowDirection.TopDown;
			Controls.Add(panel);
			panel.Controls.Add(NewButton("Annotate", ButtonAnnotate));
			if (photo)
			{
				panel.Controls.Add(NewButton("Caption", ButtonCaption));
				panel.Controls.Add(NewButton("Delete", ButtonDelete));
			}
			ClientSize = new Size(96, panel.Controls.Count * 38 + 6);
		}

		private Button NewButton(string text, int id)
		{
			Button b = new Button();
			b.Text = text;
			b.Size = new Size(86, 32);
			b.Font = FontManager.GetFont(FontManager.FontSize.Small);
			b.Click += delegate
			{
				if (PictureButtonClicked != null)
				{
					PictureButtonClicked(this, new PictureButtonArgs(id));
				}
			};
			return b;
		}
	}
}
