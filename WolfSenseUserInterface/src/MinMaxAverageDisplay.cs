using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// One parameter of the running averages in the Min/Max/Avg window (see WolfSenseMinMaxAvg):
	/// its Data is a row of StatisticsDecode.Table, and the control shows the parameter with its
	/// unit, then its minimum, maximum and average. A column the row lacks shows as blank.
	/// </summary>
	public class MinMaxAverageDisplay : UserControl, IScrollableUserControl
	{
		private Label labelParameter;
		private Label labelMin;
		private Label labelMax;
		private Label labelAverage;

		public MinMaxAverageDisplay()
		{
			labelParameter = NewLabel(FontManager.GetBoldFont(FontManager.FontSize.Regular));
			labelMin = NewLabel(FontManager.GetFont(FontManager.FontSize.Regular));
			labelMax = NewLabel(FontManager.GetFont(FontManager.FontSize.Regular));
			labelAverage = NewLabel(FontManager.GetBoldFont(FontManager.FontSize.Large));
			// Docked to the top in reverse, so they stack in reading order.
			Controls.Add(labelAverage);
			Controls.Add(labelMax);
			Controls.Add(labelMin);
			Controls.Add(labelParameter);
			BorderStyle = BorderStyle.FixedSingle;
			Size = new Size(280, 160);
		}

		private Label NewLabel(Font font)
		{
			Label l = new Label();
			l.Font = font;
			l.Dock = DockStyle.Top;
			l.Height = font.Height + 8;
			l.TextAlign = ContentAlignment.MiddleLeft;
			return l;
		}

		public object Data
		{
			set
			{
				DataRow row = value as DataRow;
				if (row == null)
				{
					return;
				}
				string unit = Column(row, "unit");
				labelParameter.Text = Column(row, "parameter") + (unit.Length > 0 ? " (" + unit + ")" : "");
				labelMin.Text = "Min: " + Column(row, "min");
				labelMax.Text = "Max: " + Column(row, "max");
				labelAverage.Text = "Avg: " + Column(row, "average");
			}
		}

		private static string Column(DataRow row, string name)
		{
			if (!row.Table.Columns.Contains(name) || row[name] == DBNull.Value)
			{
				return "";
			}
			return row[name].ToString();
		}
	}
}
