using System;
using System.Drawing;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using com.PrineRex.SensorTipsWeb;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Shows one sensor tip: a title line (the tip's title and the parameter it is for) over the
	/// tip's text. Tips come as HTML; the text is shown with its markup taken out, paragraphs and
	/// line breaks kept. ShowDisclaimer shows the tip service's disclaimer instead (the one kept
	/// by SensorTipsManager without the service).
	/// </summary>
	public class SensorTipControl : UserControl
	{
		private Label labelTitle;
		private TextBox textBoxTip;
		private string _tiptitle = "";
		private string _parametername = "";

		public SensorTipControl()
		{
			textBoxTip = new TextBox();
			textBoxTip.Multiline = true;
			textBoxTip.ReadOnly = true;
			textBoxTip.ScrollBars = ScrollBars.Vertical;
			textBoxTip.BorderStyle = BorderStyle.None;
			textBoxTip.Dock = DockStyle.Fill;
			labelTitle = new Label();
			labelTitle.Dock = DockStyle.Top;
			labelTitle.Height = 28;
			Controls.Add(textBoxTip);
			Controls.Add(labelTitle);
			OverrideFont = null;
		}

		public Font OverrideFont
		{
			set
			{
				Font font = value ?? FontManager.GetFont(FontManager.FontSize.Regular);
				textBoxTip.Font = font;
				labelTitle.Font = new Font(font, FontStyle.Bold);
				labelTitle.Height = labelTitle.Font.Height + 8;
			}
		}

		public Color ControlBackgroundColor
		{
			set
			{
				textBoxTip.BackColor = value;
				labelTitle.BackColor = value;
			}
		}

		public string TipTitle
		{
			set
			{
				_tiptitle = value ?? "";
				UpdateTitle();
			}
		}

		public string ParameterName
		{
			set
			{
				_parametername = value ?? "";
				UpdateTitle();
			}
		}

		public string HTML
		{
			set { textBoxTip.Text = PlainText(value); }
		}

		public void ShowDisclaimer()
		{
			_tiptitle = "Disclaimer";
			_parametername = "";
			UpdateTitle();
			string html = SensorTipsManager.GetTip(SensorTipsCloud.CATEGORY_DISCLAIMER, 0, SensorTipsCloud.PROBEFAMILYID_SELECT_ANY);
			textBoxTip.Text = html == null ? "The disclaimer could not be read from the sensor tip service." : PlainText(html);
		}

		private void UpdateTitle()
		{
			labelTitle.Text = _parametername.Length > 0 ? _tiptitle + ": " + _parametername : _tiptitle;
		}

		/// <summary>
		/// The text of a tip's HTML: breaks and block ends become new lines, other tags go, and
		/// character entities are decoded.
		/// </summary>
		private static string PlainText(string html)
		{
			if (html == null)
			{
				return "";
			}
			string text = Regex.Replace(html, @"<\s*(br|/p|/div|/li|/h\d|/tr)\s*/?>", "\r\n", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"<[^>]*>", "");
			return WebUtility.HtmlDecode(text).Trim();
		}
	}
}
