using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using com.PrineRex.SensorTipsWeb;
using com.PrineRex.Shared.Sensors;
using com.PrineRex.Utilities;
using Newtonsoft.Json;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// A strip of links to the tips of one sensor: a link per tip category the tip service has
	/// for the sensor and the probe's family (without the service, per category whose tip was
	/// kept by SensorTipsManager), then the disclaimer, and for PID (VOC) sensors the list of VOC
	/// compounds. Choosing a link raises SensorTipSelected with the tip (SensorTipsManager.GetTip),
	/// or for the last two only marks which was chosen. Setting SensorCode or SensorName rebuilds
	/// the links.
	/// </summary>
	public class SensorTipsSelector : UserControl
	{
		private FlowLayoutPanel panelLinks;
		private Font _font;
		private Panel _containerpanel;
		private string _probename = "";
		private string _sensorname;
		private int _sensorcode = -1;

		public event SensorTipSelectedHandler SensorTipSelected;

		public SensorTipsSelector()
		{
			panelLinks = new FlowLayoutPanel();
			panelLinks.Dock = DockStyle.Fill;
			panelLinks.WrapContents = true;
			panelLinks.AutoScroll = true;
			Controls.Add(panelLinks);
			Size = new Size(400, 30);
		}

		public Font OverrideFont
		{
			get { return _font; }
			set
			{
				_font = value;
				foreach (Control c in panelLinks.Controls)
				{
					c.Font = value ?? Font;
				}
			}
		}

		public Panel ContainerPanel
		{
			get { return _containerpanel; }
			set
			{
				_containerpanel = value;
				Size = _containerpanel.ClientSize;
			}
		}

		public string ProbeName
		{
			set { _probename = value ?? ""; }
		}

		public int SensorCode
		{
			set
			{
				_sensorcode = value;
				_sensorname = new Sensors().LookupSensorName(value);
				BuildLinks();
			}
		}

		public string SensorName
		{
			get { return _sensorname; }
			set
			{
				_sensorname = value;
				_sensorcode = value == null ? -1 : new Sensors().LookupSensorCode(value);
				BuildLinks();
			}
		}

		private void BuildLinks()
		{
			panelLinks.Controls.Clear();
			if (_sensorname == null)
			{
				return;
			}
			int family = SensorTipsCloud.GetProbeFamily(_probename);
			List<jCategory> categories = _sensorcode < 0 ? null : SensorTipsCloud.GetCategoriesForTip(_sensorcode, family) ?? KeptCategories(_sensorcode, family);
			if (categories != null)
			{
				foreach (jCategory category in categories)
				{
					jCategory chosen = category;
					AddLink(category.CategoryName, delegate
					{
						string html = SensorTipsManager.GetTip(chosen.CategoryID, _sensorcode, family);
						Raise(new SensorTipSelectedArgs(html ?? "This tip could not be read from the sensor tip service.", _sensorname, chosen.CategoryName, false));
					});
				}
			}
			else
			{
				panelLinks.Controls.Add(new Label { Text = "No tips could be read for " + _sensorname + ".", AutoSize = true, Font = _font ?? Font });
			}
			AddLink("Disclaimer", delegate { Raise(new SensorTipSelectedArgs("", _sensorname, "Disclaimer", true)); });
			if (_sensorcode >= 0 && Sensors.IsPID(_sensorcode))
			{
				AddLink("VOC Compounds", delegate
				{
					SensorTipSelectedArgs arg = new SensorTipSelectedArgs("", _sensorname, "VOC Compounds", false);
					arg.isTVOClist = true;
					Raise(arg);
				});
			}
		}

		/// <summary>
		/// The categories of the kept list (categories.json in the tips folder) that have a kept
		/// tip for the sensor and family, the disclaimer left out (it has a link of its own); null
		/// when none.
		/// </summary>
		private static List<jCategory> KeptCategories(int sensor, int family)
		{
			try
			{
				string folder = SensorTipsManager.TipsFolder;
				List<jCategory> all = JsonConvert.DeserializeObject<List<jCategory>>(File.ReadAllText(folder + "categories.json", Encoding.UTF8));
				List<jCategory> kept = all.FindAll(c => c.CategoryID != SensorTipsCloud.CATEGORY_DISCLAIMER && File.Exists(folder + "tip_" + c.CategoryID.ToString() + "_" + sensor.ToString() + "_" + family.ToString() + ".txt"));
				return kept.Count > 0 ? kept : null;
			}
			catch (Exception)
			{
				return null;
			}
		}

		private void AddLink(string text, EventHandler click)
		{
			LinkLabel link = new LinkLabel();
			link.Text = text;
			link.AutoSize = true;
			link.Font = _font ?? Font;
			link.Click += click;
			panelLinks.Controls.Add(link);
		}

		private void Raise(SensorTipSelectedArgs arg)
		{
			if (SensorTipSelected != null)
			{
				SensorTipSelected(this, arg);
			}
		}
	}
}
