/*
 * Builds a small Wolf-styled dialog with a prompt, a name box, a red error line and Measure and
 * Done buttons. On Measure it checks the typed name before writing it into the shared logger
 * settings. The action processor passed in supplies those settings, both for the proposed name and
 * for the result. Closing through the caption bar or Done leaves LocationName as it was.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// One stop of a job survey walked room by room (see WolfActionProcessor.JobSurvey): it asks
	/// for the room or area about to be measured, proposing the next unused "Room" name of the
	/// site. OK makes that the log location (under the root site path), and the caller then
	/// takes a snap shot there and asks again; Cancel ends the survey.
	/// </summary>
	public class HomeSurvey : Form, IWolfDialog, IActionDialog
	{
		private WolfActionProcessor _actionprocessor;
		private WolfCaptionBar _wolfcaptionbar;
		private Panel panelWolfDialog;
		private Label labelPrompt;
		private TextBox textBoxRoom;
		private Label labelError;
		private Button buttonOK;
		private Button buttonCancel;

		public HomeSurvey(WolfActionProcessor ap)
		{
			_actionprocessor = ap;
			InitializeComponent();
			SetupWolfDialog();
			string root = _actionprocessor.WolfSettings.LoggerSettings.RootSitePath;
			textBoxRoom.Text = StringRelated.NextNameInSequence(root, "Room");
		}

		/// <summary>
		/// Replaces the processor that Measure writes through; the constructor has already used the
		/// first processor for the proposed name.
		/// </summary>
		public WolfActionProcessor WolfActionProcessor { set { _actionprocessor = value; } }

		public void SetupWolfDialog()
		{
			WolfFormStyles.SetStyle(this);
			WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);
			_wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, true, WolfCaptionBar.ButtonType.Close);
			_wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);
			WolfFormStyles.SetButtonText(buttonCancel, WolfFormStyles.ButtonText.Cancel, false);

			// Six rows by two columns. The two buttons go to the grid's button area in Cancel then
			// OK order, and the error label takes two rows.
			LayoutGrid layout = new LayoutGrid(this, panelWolfDialog, 6, 2);
			layout.Buttons.AddButton(buttonCancel);
			layout.Buttons.AddButton(buttonOK);
			layout.CreateLayoutGrid();
			layout.PositionControl(labelPrompt, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill);
			layout.PositionControl(textBoxRoom, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill);
			layout.PositionControl(labelError, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Double, LayoutGrid.FontSizeMode.Normal);
		}

		private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
		{
			// Ends the input that StartInput began when the name box got focus.
			_wolfcaptionbar.EndInput();
			DialogResult = DialogResult.Cancel;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			_wolfcaptionbar.EndInput();
			// Trimmed so that a name of only spaces counts as empty. Each failed check writes its
			// message to labelError and returns, which keeps the dialog open.
			string room = textBoxRoom.Text.Trim();
			if (room.Length == 0)
			{
				labelError.Text = "Please enter the room or area to measure.";
				return;
			}
			if (!FileRelated.IsSafeName(room))
			{
				labelError.Text = "Illegal characters in name, please do not use " + FileRelated.GetBadCharsForDisplay(false);
				return;
			}
			WolfLoggerSettings logger = _actionprocessor.WolfSettings.LoggerSettings;
			// For example, root "\Sites\Home\" and room "Kitchen" give "\Sites\Home\Kitchen.loc".
			// The root is joined as it is, with no separator added.
			logger.LocationName = logger.RootSitePath + room + ".loc";
			DialogResult = DialogResult.OK;
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void textBoxRoom_GotFocus(object sender, EventArgs e)
		{
			_wolfcaptionbar.StartInput();
		}

		private void InitializeComponent()
		{
			panelWolfDialog = new Panel();
			labelPrompt = new Label();
			textBoxRoom = new TextBox();
			labelError = new Label();
			buttonOK = new Button();
			buttonCancel = new Button();
			panelWolfDialog.SuspendLayout();
			SuspendLayout();
			labelPrompt.Text = "Room or area to measure next:";
			labelError.ForeColor = Color.Red;
			buttonOK.Text = "Measure";
			buttonOK.Click += new EventHandler(buttonOK_Click);
			buttonCancel.Text = "Done";
			buttonCancel.Click += new EventHandler(buttonCancel_Click);
			textBoxRoom.GotFocus += new EventHandler(textBoxRoom_GotFocus);
			panelWolfDialog.Controls.Add(labelPrompt);
			panelWolfDialog.Controls.Add(textBoxRoom);
			panelWolfDialog.Controls.Add(labelError);
			panelWolfDialog.Controls.Add(buttonCancel);
			panelWolfDialog.Controls.Add(buttonOK);
			panelWolfDialog.Location = new Point(4, 4);
			panelWolfDialog.Size = new Size(312, 202);
			ClientSize = new Size(320, 210);
			Controls.Add(panelWolfDialog);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "HomeSurvey";
			Text = "Job Survey";
			panelWolfDialog.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
