using System;
using System.Drawing;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// The Apps tab of the main window: the feature tiles of the tile board (see TileHolder and
	/// TileManager) laid out in the tab. A tile runs its command through the action processor.
	/// The tiles are built when the tab is first shown, once it has its final size.
	/// </summary>
	public class FeaturesTab : UserControl, IWindowBarWindow, IWolfSenseMainWindowControl
	{
		private TileHolder tileHolder;
		private bool _active;
		private bool _tilesbuilt;
		private Panel _containerpanel;
		private WolfBar _wolfbar;
		private Platform _platform;
		private WolfErrorLog _errorlogger;

		public FeaturesTab()
		{
			tileHolder = new TileHolder();
			tileHolder.Dock = DockStyle.Fill;
			Controls.Add(tileHolder);
		}

		public Panel ContainerPanel
		{
			get { return _containerpanel; }
			set
			{
				_containerpanel = value;
				Size = _containerpanel.Size;
				// The tiles follow a new size only once they exist.
				if (_tilesbuilt)
				{
					BuildTiles();
				}
			}
		}

		public Color ControlBackgroundColor
		{
			set
			{
				BackColor = value;
				tileHolder.SetBKColor(value);
			}
		}

		public WolfBar WolfBar { set { _wolfbar = value; } }

		public Platform DevicePlatform
		{
			get { return _platform; }
			set { _platform = value; }
		}

		public WolfErrorLog ErrorLogger { set { _errorlogger = value; } }

		public WolfActionProcessor WolfActionProcessor
		{
			set
			{
				tileHolder.WolfActionProcessor = value;
				value.InterfaceLocked += new InterfaceLockedHandler(InterfaceLocked);
			}
		}

		public bool Active
		{
			get { return _active; }
			set
			{
				_active = value;
				if (value)
				{
					Show();
					if (!_tilesbuilt)
					{
						BuildTiles();
					}
				}
				else
				{
					Hide();
				}
			}
		}

		/// <summary>
		/// Without a readable tile file there are no tiles: the tab stays empty and says why in
		/// the error log.
		/// </summary>
		private void BuildTiles()
		{
			try
			{
				tileHolder.SetupTiles();
				_tilesbuilt = true;
			}
			catch (Exception e)
			{
				if (_errorlogger != null)
				{
					_errorlogger.Log(WolfErrorLog.ErrorMessageLevel.Error, "Apps tab: the tiles could not be read", e);
				}
			}
		}

		public void InterfaceLocked(object sender, InterfaceLockedArgs arg)
		{
			tileHolder.Enabled = !arg.locked;
		}

		public void RemoveWindow()
		{
		}
	}
}
