using System;
using System.Drawing;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Asks for the name of a new location, a new site, or the new name of a site or location
	/// (see WolfSenseLocations). Value is the name typed; SelectedAction tells what to do with
	/// it. A new location's name may name sub-folders ("Site\Room"); a new site can go into the
	/// selected site or at the top level; a new location can instead be the next outdoor air
	/// file. An empty name, or a rename to the old name, does Nothing.
	/// </summary>
	public class NewSiteOrLocation : Form, IWolfDialog
	{
		public enum Mode
		{
			NewLocation,
			NewSite,
			Rename
		}

		public enum Action
		{
			Nothing,
			CreateLocation,
			CreateOutdoorAirFile,
			CreateSite,
			CreateTopLevelSite,
			Rename
		}

		private Mode _mode;
		private string _oldname;
		private Action _action = Action.Nothing;
		private WolfCaptionBar _wolfcaptionbar;
		private Panel panelWolfDialog;
		private Label labelPrompt;
		private TextBox textBoxName;
		private Label labelError;
		private LinkLabel linkLabelOutdoor;
		private Button buttonOK;
		private Button buttonTopLevel;
		private Button buttonCancel;

		/// <param name="mode">what is asked for</param>
		/// <param name="oldname">the present name, for Rename</param>
		/// <param name="prefill">the name the box starts with when not renaming</param>
		public NewSiteOrLocation(Mode mode, string oldname, string prefill)
		{
			_mode = mode;
			_oldname = oldname ?? "";
			InitializeComponent();
			textBoxName.Text = mode == Mode.Rename ? _oldname : (prefill ?? "");
			if (mode == Mode.NewLocation)
			{
				Text = "New Location";
				labelPrompt.Text = "Enter a name for the new location:";
			}
			if (mode == Mode.NewSite)
			{
				Text = "New Site";
				labelPrompt.Text = "Enter a name for the new site:";
				buttonOK.Text = "In Site";
			}
			if (mode == Mode.Rename)
			{
				Text = "Rename";
				labelPrompt.Text = "Enter the new name for '" + _oldname + "':";
			}
			linkLabelOutdoor.Visible = mode == Mode.NewLocation;
			buttonTopLevel.Visible = mode == Mode.NewSite;
			SetupWolfDialog();
		}

		public string Value
		{
			get { return textBoxName.Text.Trim(); }
		}

		public Action SelectedAction
		{
			get { return _action; }
		}

		public void SetupWolfDialog()
		{
			WolfFormStyles.SetStyle(this);
			WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
			_wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, true, WolfCaptionBar.ButtonType.Close);
			_wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);
			WolfFormStyles.SetButtonText(buttonCancel, WolfFormStyles.ButtonText.Cancel, false);

			LayoutGrid layout = new LayoutGrid(this, panelWolfDialog, 7, 2);
			layout.Buttons.AddButton(buttonCancel);
			if (_mode == Mode.NewSite)
			{
				layout.Buttons.AddButton(buttonTopLevel);
			}
			layout.Buttons.AddButton(buttonOK);
			layout.CreateLayoutGrid();
			layout.PositionControl(labelPrompt, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill);
			layout.PositionControl(textBoxName, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill);
			layout.PositionControl(labelError, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Double, LayoutGrid.FontSizeMode.Normal);
			layout.PositionControl(linkLabelOutdoor, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill);
		}

		private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
		{
			_wolfcaptionbar.EndInput();
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// The name must not be empty or hold characters a file name can not; only a new
		/// location's name may hold folder separators.
		/// </summary>
		private bool NameIsValid()
		{
			string name = Value;
			bool safe = _mode == Mode.NewLocation ? FileRelated.IsSafeNameFolderOK(name) : FileRelated.IsSafeName(name);
			if (!safe)
			{
				labelError.Text = "Illegal characters in name, please do not use " + FileRelated.GetBadCharsForDisplay(_mode == Mode.NewLocation);
			}
			return safe;
		}

		private void Finish(Action action)
		{
			_wolfcaptionbar.EndInput();
			if (Value.Length == 0 || (_mode == Mode.Rename && Value == _oldname))
			{
				_action = Action.Nothing;
			}
			else
			{
				if (!NameIsValid())
				{
					return;
				}
				_action = action;
			}
			DialogResult = DialogResult.OK;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			if (_mode == Mode.NewLocation)
				Finish(Action.CreateLocation);
			if (_mode == Mode.NewSite)
				Finish(Action.CreateSite);
			if (_mode == Mode.Rename)
				Finish(Action.Rename);
		}

		private void buttonTopLevel_Click(object sender, EventArgs e)
		{
			Finish(Action.CreateTopLevelSite);
		}

		private void linkLabelOutdoor_Click(object sender, EventArgs e)
		{
			_action = Action.CreateOutdoorAirFile;
			DialogResult = DialogResult.OK;
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void textBoxName_GotFocus(object sender, EventArgs e)
		{
			_wolfcaptionbar.StartInput();
		}

		private void textBoxName_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				buttonOK_Click(sender, e);
			}
		}

		private void InitializeComponent()
		{
			panelWolfDialog = new Panel();
			labelPrompt = new Label();
			textBoxName = new TextBox();
			labelError = new Label();
			linkLabelOutdoor = new LinkLabel();
			buttonOK = new Button();
			buttonTopLevel = new Button();
			buttonCancel = new Button();
			panelWolfDialog.SuspendLayout();
			SuspendLayout();
			labelError.ForeColor = Color.Red;
			linkLabelOutdoor.Text = "Outdoor Air";
			linkLabelOutdoor.Click += new EventHandler(linkLabelOutdoor_Click);
			buttonOK.Text = "OK";
			buttonOK.Click += new EventHandler(buttonOK_Click);
			buttonTopLevel.Text = "Top Level";
			buttonTopLevel.Click += new EventHandler(buttonTopLevel_Click);
			buttonCancel.Text = "Cancel";
			buttonCancel.Click += new EventHandler(buttonCancel_Click);
			textBoxName.GotFocus += new EventHandler(textBoxName_GotFocus);
			textBoxName.KeyDown += new KeyEventHandler(textBoxName_KeyDown);
			panelWolfDialog.Controls.Add(labelPrompt);
			panelWolfDialog.Controls.Add(textBoxName);
			panelWolfDialog.Controls.Add(labelError);
			panelWolfDialog.Controls.Add(linkLabelOutdoor);
			panelWolfDialog.Controls.Add(buttonCancel);
			panelWolfDialog.Controls.Add(buttonTopLevel);
			panelWolfDialog.Controls.Add(buttonOK);
			panelWolfDialog.Location = new Point(4, 4);
			panelWolfDialog.Size = new Size(312, 232);
			ClientSize = new Size(320, 240);
			Controls.Add(panelWolfDialog);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "NewSiteOrLocation";
			panelWolfDialog.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
