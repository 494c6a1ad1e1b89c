using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.Shared.ReleaseNotes
{
	/// <summary>
	/// Shows the release notes (ReleaseNotes.txt in the program folder) once after they change,
	/// that is once after an update that brings new ones.
	/// </summary>
	public class ReleaseNotes
	{
		public const string FileName = "ReleaseNotes.txt";

		/// <summary>
		/// Shows the notes when they differ from the ones last shown (kept by their time under
		/// the registry section UI); does nothing when there are none.
		/// </summary>
		public static void TryReleaseNotes()
		{
			try
			{
				string file = new WolfPaths().ApplicationFolder + FileName;
				if (!File.Exists(file))
				{
					return;
				}
				WolfRegistry reg = new WolfRegistry("UI");
				string stamp = File.GetLastWriteTimeUtc(file).Ticks.ToString();
				if ((string)reg.GetRegistryItem("releasenotesshown", "") == stamp)
				{
					return;
				}
				reg.WriteRegistryItem("releasenotesshown", stamp);
				using (Form f = new Form())
				{
					TextBox text = new TextBox();
					text.Multiline = true;
					text.ReadOnly = true;
					text.ScrollBars = ScrollBars.Vertical;
					text.Dock = DockStyle.Fill;
					text.Text = File.ReadAllText(file);
					f.Controls.Add(text);
					f.Text = "Release Notes";
					f.ClientSize = new Size(480, 360);
					f.StartPosition = FormStartPosition.CenterScreen;
					f.ShowDialog();
				}
			}
			catch
			{
			}
		}
	}
}
