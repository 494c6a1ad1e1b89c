/*
 * Shows sensor tips in a tab with three controls stacked top to bottom: a drop-down of sensor
 * names, a tip selector, and a tip display that fills the rest. UpdateSensorList fills the
 * drop-down from the full set of sensor names and sorts it with SensorTipSort; when probes are
 * attached, it keeps only the sensors in the last probe status XML. Choosing a name passes it to
 * the selector. The selector's SensorTipSelected event then fills the display, shows a disclaimer,
 * or asks the action processor for a list. ProbeStatusChanged stores the XML but rebuilds the list
 * at once only while the tab is visible; activating the tab rebuilds it before showing.
 */
using com.PrineRex.Utilities;
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using com.PrineRex.Shared.Sensors;
using com.PrineRex.Shared;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class WolfSenseSensorTipsTab : System.Windows.Forms.UserControl, IWindowBarWindow , IWolfSenseMainWindowControl
	{
		/// <summary>
		/// Once the show-all item sets this, it stays true, and every later rebuild lists all
		/// sensors without offering the show-all item again.
		/// </summary>
		private bool _showalltips;
		/// <summary>
		/// Names for the drop-down, recreated on each UpdateSensorList call; AddNoDupes keeps each
		/// name only once.
		/// </summary>
		private ArrayList _sensors;

		private Form _mainwindowform;
		private WolfBar _wolfbar;
		private Platform _platform;
		private WolfErrorLog _errorlogger;
		private WolfActionProcessor _actionprocessor;
		private Panel _containerpanel;
		private Color _controlbkcolor = Color.White;

		/// <summary>
		/// Empty until ProbeStatusChanged is called, and while empty the drop-down is not filtered.
		/// </summary>
		private string _latestprobestatusxml="";

		private bool _interfacelocked;

		private System.ComponentModel.IContainer components=null;
		private SensorTipsSelector sensorTipsSelector;
		private System.Windows.Forms.ComboBox comboBoxParameterSelect;
		private SensorTipControl sensorTipControl;

		public WolfSenseSensorTipsTab()
		{
			InitializeComponent();

			comboBoxParameterSelect.Font = FontManager.GetFont(FontManager.FontSize.Large); 

			sensorTipControl.OverrideFont = FontManager.GetFont(FontManager.FontSize.Large); 
			sensorTipsSelector.OverrideFont = FontManager.GetFont(FontManager.FontSize.Large); 

			comboBoxParameterSelect.DropDownStyle = ComboBoxStyle.DropDownList;

			sensorTipsSelector.SensorTipSelected +=new SensorTipSelectedHandler(sensorTipsSelector_SensorTipSelected);
		}

		/// <summary>
		/// A name is kept when there is no XML, when all tips are requested, when the XML reports
		/// no probes attached, or when the decoded sensor list contains it. For example, if
		/// attached probes report only two sensors, the drop-down shows those two sorted, followed
		/// by the show-all item.
		/// </summary>
		public void UpdateSensorList()
		{
			_sensors = new ArrayList();

			ProbeReadingsDecode decode = null;

			if (_latestprobestatusxml.Length>0)
			{
				decode = new ProbeReadingsDecode(_latestprobestatusxml,false);
			}

			this.comboBoxParameterSelect.Items.Clear();

			Sensors allsensors = new Sensors();
			
			foreach (string s in allsensors.SensorNames)
			{
				if (decode == null ||_showalltips)
				{
					AddNoDupes(s);
				}
				else
				{
					if (_showalltips || !decode.ProbesAttached || decode.IsSensorInList(s))
					{
						AddNoDupes(s);
					}
				}
			}

			SensorTipSort sorter = new SensorTipSort();
			_sensors.Sort(sorter);

			for (int i=0;i<_sensors.Count;i++)
			{
				comboBoxParameterSelect.Items.Add(_sensors[i]);
			}

			// The items were just cleared, so this changes the index and raises
			// SelectedIndexChanged, which hands the first sorted name to the tip selector.
			comboBoxParameterSelect.SelectedIndex = 0;

			// The show-all item is added after sorting, so it sits last. It is left off when the
			// XML says no probes are attached, because every sensor is already listed then.
			if (decode == null || decode.ProbesAttached)
			{
				if (!_showalltips)
				{
					comboBoxParameterSelect.Items.Add("-- SHOW ALL PARAMETERS --");
				}
			}
		}

		private void AddNoDupes(string s)
		{
			if (!_sensors.Contains(s))
			{
				_sensors.Add(s);
			}
		}

		/// <summary>
		/// While the tab is hidden this only stores the XML; the Active setter rebuilds from it
		/// before the tab is shown.
		/// </summary>
		public void ProbeStatusChanged(string xml)
		{
			_latestprobestatusxml = xml;

			if (this.Visible)
			{
				UpdateSensorList();
			}
		}

		/// <summary>
		/// A list request goes to the action processor and leaves the display unchanged; the
		/// disclaimer case and the normal tip case each replace what the display shows.
		/// </summary>
		private void sensorTipsSelector_SensorTipSelected(object sender, SensorTipSelectedArgs arg)
		{
			if (arg.isTVOClist)
			{
				_actionprocessor.Execute("probe","showtvoclist",null,null);
				return;
			}

			if (arg.isDisclaimer)
			{
				sensorTipControl.ShowDisclaimer();
				return;
			}

			sensorTipControl.TipTitle = arg.TipTitle;
			sensorTipControl.ParameterName = arg.sensorLongName;
			sensorTipControl.HTML = arg.HTML;
		}


		#region Interface elements

		public Form MainWindowForm
		{
			get
			{
				return _mainwindowform;
			}
			set
			{
				_mainwindowform = value;
			}
		}
		public WolfBar WolfBar
		{
			set
			{
				_wolfbar = value;
			}
		}
		public Platform DevicePlatform
		{
			get
			{
				return _platform;
			}
			set
			{
				_platform = value;
			}
		}

		public Color ControlBackgroundColor
		{
			set
			{
				_controlbkcolor = value;

				sensorTipControl.BackColor = _controlbkcolor;			
				sensorTipControl.ControlBackgroundColor = _controlbkcolor;			
				this.BackColor = _controlbkcolor ;			
			}
		}
		public bool Active
		{
			get
			{
				return false;
			}
			set
			{
				if (value)
				{
					UpdateSensorList();
					this.Show();
				}
				else
				{
					this.Hide();
				}
			}
		}
		public WolfErrorLog ErrorLogger
		{
			set
			{
				_errorlogger = value;
			}
		}
		public WolfActionProcessor WolfActionProcessor
		{
			set
			{
				_actionprocessor = value;

				_actionprocessor.InterfaceLocked +=new InterfaceLockedHandler(InterfaceLocked);
			}
		}
		public Panel ContainerPanel
		{
			get
			{
				return _containerpanel;
			}
			// The value must be non-null. Controls are stacked with 3 px side margins, starting 4
			// px down, with 2 px between them. The drop-down and selector keep their current
			// heights and the display gets the rest: a 240x300 panel with a 23 px drop-down and a
			// 24 px selector puts the display at (3,55), sized 234x244.
			set
			{
				_containerpanel = value;
				
				Size contsize = _containerpanel.Size;
				int width = contsize.Width - 6;
				int height = contsize.Height- 5 ;


				int spacing = 2;

				Point loc = new Point(3,4);
				int cheight=0;

				cheight = comboBoxParameterSelect.Size.Height;

				
				comboBoxParameterSelect.Location = loc; 
				comboBoxParameterSelect.Size = new Size(width, cheight);
				loc.Offset(0,cheight + spacing);
				height -= (cheight + spacing);

				cheight = sensorTipsSelector.Size.Height;
				sensorTipsSelector.Location = loc; 
				sensorTipsSelector.Size = new Size(width, cheight);	
				loc.Offset(0,cheight + spacing);
				height -= (cheight + spacing);

				sensorTipControl.Location = loc;
				sensorTipControl.Size = new Size(width, height);	
			}
		}

		#endregion

		/// <summary>
		/// An item starting with '-' is the show-all entry. Selecting it sets the flag and rebuilds
		/// the list, which selects index 0 again and re-enters this handler with the first sensor
		/// name.
		/// </summary>
		private void comboBoxParameterSelect_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int index = comboBoxParameterSelect.SelectedIndex;
			if (index>=0)
			{
				string item = (string) comboBoxParameterSelect.Items[index];

				if (item.IndexOf("-")==0)
				{
					_showalltips = true;
					this.comboBoxParameterSelect.Items.Clear();
					this.UpdateSensorList();
					return ;
				}

				sensorTipsSelector.SensorName = item;
			}
		}

		public void InterfaceLocked(object sender, InterfaceLockedArgs arg)
		{
			_interfacelocked = arg.locked;
		}
		public void RemoveWindow()
		{
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.sensorTipsSelector = new com.PrineRex.WolfSenseUserInterface.SensorTipsSelector();
			this.comboBoxParameterSelect = new System.Windows.Forms.ComboBox();
			this.sensorTipControl = new com.PrineRex.WolfSenseUserInterface.SensorTipControl();
			this.SuspendLayout();
			// 
			// sensorTipsSelector
			// 
			this.sensorTipsSelector.Location = new System.Drawing.Point(10, 37);
			this.sensorTipsSelector.Name = "sensorTipsSelector";
			this.sensorTipsSelector.Size = new System.Drawing.Size(197, 24);
			this.sensorTipsSelector.TabIndex = 0;
			// 
			// comboBoxParameterSelect
			// 
			this.comboBoxParameterSelect.Location = new System.Drawing.Point(8, 7);
			this.comboBoxParameterSelect.Name = "comboBoxParameterSelect";
			this.comboBoxParameterSelect.Size = new System.Drawing.Size(184, 23);
			this.comboBoxParameterSelect.TabIndex = 1;
			this.comboBoxParameterSelect.SelectedIndexChanged += new System.EventHandler(this.comboBoxParameterSelect_SelectedIndexChanged);
			// 
			// sensorTipControl
			// 
			this.sensorTipControl.Location = new System.Drawing.Point(10, 67);
			this.sensorTipControl.Name = "sensorTipControl";
			this.sensorTipControl.Size = new System.Drawing.Size(197, 111);
			this.sensorTipControl.TabIndex = 2;
			// 
			// WolfSenseSensorTipsTab
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.sensorTipControl);
			this.Controls.Add(this.comboBoxParameterSelect);
			this.Controls.Add(this.sensorTipsSelector);
			this.Name = "WolfSenseSensorTipsTab";
			this.Size = new System.Drawing.Size(231, 190);
			this.ResumeLayout(false);

		}
		#endregion

	}

	/// <summary>
	/// Orders names with string.CompareTo, but a name starting with a digit is compared as if
	/// prefixed with ZZ, so "1ABC" sorts after names starting with A through Y. An empty string
	/// compares equal to anything.
	/// </summary>
	public class SensorTipSort : System.Collections.IComparer
	{
		int System.Collections.IComparer.Compare(object x, object y)
		{
			string xs = (string) x;
			string ys = (string) y;

			if (xs.Length==0 || ys.Length == 0)
			{
				return 0;
			}

			//Put the numbers last in the list (FID, FTR, PPB)
			if (char.IsDigit(xs[0]))
			{
				xs = "ZZ" + xs;
			}

			if (char.IsDigit(ys[0]))
			{
				ys = "ZZ" + ys;
			}

			return xs.CompareTo(ys);
		}
	}
}
