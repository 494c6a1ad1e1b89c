/*
 * Asks what to do when a location about to be logged to already exists: append, overwrite, change
 * location or cancel. Overwrite first switches the dialog to a confirm step that offers to delete
 * the location's notes. Confirming then asks LocationManager to overwrite. Append and the confirm
 * step show a short message and close the dialog through a timer, so the message is seen first. OK
 * means append or a successful overwrite. Cancel comes from a failed overwrite, which also changes
 * ErrorMessage, or from the Cancel button, and Yes comes from the Change button.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using com.PrineRex.Utilities;
using static com.PrineRex.Utilities.GlobalResources;

namespace com.PrineRex.WolfSenseUserInterface
{
public class OverwriteLocation : System.Windows.Forms.Form, IWolfDialog
{
	private System.Windows.Forms.Button buttonAppend;
	private System.Windows.Forms.Button buttonOverwrite;
	private System.Windows.Forms.Button buttonChange;
	private System.Windows.Forms.Label labelMessage;
	private System.Windows.Forms.Button buttonConfirmOverwrite;
	private WolfCaptionBar _wolfcaptionbar;
	private System.Windows.Forms.Panel panelWolfDialog;
	private string _location = "";
	private System.Windows.Forms.CheckBox checkBoxDelNotes;
	/// <summary>
	/// Starts as the user-aborted message and is replaced only when the overwrite fails.
	/// </summary>
	private string _errormessage = "";
	private System.Windows.Forms.Timer timerEndDialog;
	private System.Windows.Forms.Button buttonCancel;
	/// <summary>
	/// The result the timer applies, set by EndDialogWithFeedbackMessage.
	/// </summary>
	private DialogResult _endresult = DialogResult.Ignore;

	public OverwriteLocation(string locationname)
	{
		//
		// Required for Windows Form Designer support
		//
		InitializeComponent();
		// Hidden until Overwrite is pressed, like the delete-notes box below.
		buttonConfirmOverwrite.Visible = false;
		_location = locationname;
		labelMessage.Text = String.Format("The location '{0}' already exists. Would you like to overwrite the file, append to the file, change location or cancel logging?", StringRelated.SensibleLocationName(locationname));
		_errormessage = Resource.Lookup("USERABORTED", "User aborted.");
		SetupWolfDialog();
		checkBoxDelNotes.Checked = false;
		checkBoxDelNotes.Visible = false;
		buttonAppend.BackColor = Color.LightSteelBlue;
		buttonChange.BackColor = Color.Orange;
		buttonOverwrite.BackColor = Color.LightCoral;
		// Set after SetupWolfDialog, which gives this button the Cancel text.
		buttonChange.Text = "Change";
	}

	private void buttonAppend_Click(object sender, System.EventArgs e)
	{
		EndDialogWithFeedbackMessage(DialogResult.OK,  "Appending...");
	}

	public string ErrorMessage
	{
		get{return _errormessage;}
	}

	private void buttonOverwrite_Click(object sender, System.EventArgs e)
	{
		SetForConfirmOverwrite();
	}

	public void SetForConfirmOverwrite()
	{
		labelMessage.Text = Resource.Lookup("OVERWRITE", "OVERWRITE? Are you sure you want to overwrite the file?");
		checkBoxDelNotes.Visible = true;
		buttonConfirmOverwrite.Visible = true; 
		buttonCancel.Visible = true;
		buttonAppend.Visible = false; 
		buttonOverwrite.Visible = false; 
		buttonChange.Visible = false;
		buttonConfirmOverwrite.BackColor = Color.Green;
		VoiceOver.Play(VoiceOver.VoiceOverTypes.PleaseConfirm, false);
	}

	private void buttonConfirmOverwrite_Click(object sender, System.EventArgs e)
	{
		try
		{
			// The check box decides whether the location's notes go too.
			if(LocationManager.OverwriteLocation(_location, checkBoxDelNotes.Checked))
			{
				VoiceOver.Play(VoiceOver.VoiceOverTypes.Erase, true);
				EndDialogWithFeedbackMessage(DialogResult.OK, "Overwriting...");
				return;
			}
		}
		catch
		{
		}
		// Reached when the overwrite returns false or throws.
		_errormessage = Resource.Lookup("CANTDELETE", "Unable to delete the file.");
		EndDialogWithFeedbackMessage(DialogResult.Cancel, "Cancelling...");
	}
	//============================
	private void EndDialogWithFeedbackMessage(DialogResult result, string message)
	{
		_endresult = result;
		labelMessage.Text = message;
		buttonAppend.Visible = false;
		buttonChange.Enabled = false;
		buttonConfirmOverwrite.Visible = false;
		buttonAppend.Visible = false; 
		buttonOverwrite.Visible = false;
		checkBoxDelNotes.Visible = false;
		// The dialog closes on the timer's first tick, 200 ms later, so the message shows first.
		timerEndDialog.Enabled = true;
	}
	//============================
	private void timerEndDialog_Tick(object sender, System.EventArgs e)
	{
		// Stopped first so it fires only once; setting DialogResult closes the modal form.
		timerEndDialog.Enabled = false;
		DialogResult = _endresult;
	}
	//===================
	private void buttonCancel_Click(object sender, System.EventArgs e)
	{
		DialogResult = DialogResult.Yes;
	}

	private void OverwriteLocation_Closing(object sender, System.ComponentModel.CancelEventArgs e)
	{
	}	
	//------------------------------------------------------
	public void SetupWolfDialog()
	{
		WolfFormStyles.SetStyle(this);
		
		WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);
		WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);

		
		_wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.Close);
		_wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);
		_wolfcaptionbar.AutoSetControlWidth(labelMessage);
		_wolfcaptionbar.AutoSetControlWidth(checkBoxDelNotes);
		
		LayoutGrid grid = new LayoutGrid(this, panelWolfDialog, 4, 2);
		grid.Buttons.AddButton(buttonCancel);
		grid.Buttons.AddButton(buttonAppend);
		grid.Buttons.AddButton(buttonOverwrite, 100);
		grid.Buttons.AddButton(buttonChange);
		grid.CreateLayoutGrid();
		grid.PositionControl(labelMessage, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Triple, LayoutGrid.FontSizeMode.AutoScale);
		grid.PositionControl(checkBoxDelNotes, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Left);
		
		// The confirm button takes the append button's place and spans both the overwrite and
		// append widths, so it is sized after the grid has laid those out.
		buttonConfirmOverwrite.Location = buttonAppend.Location;
		buttonConfirmOverwrite.Size = new Size(buttonOverwrite.Width + buttonAppend.Width, buttonAppend.Height);
		WolfFormStyles.SetButtonText(buttonChange, WolfFormStyles.ButtonText.Cancel, false);
	}
	//-------
	private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
	{
		DialogResult = arg.result;
	}

	#region Windows Form Designer generated code
	private System.ComponentModel.IContainer components;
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

	private void InitializeComponent()
	{
		this.buttonAppend = new System.Windows.Forms.Button();
		this.buttonOverwrite = new System.Windows.Forms.Button();
		this.buttonChange = new System.Windows.Forms.Button();
		this.labelMessage = new System.Windows.Forms.Label();
		this.buttonConfirmOverwrite = new System.Windows.Forms.Button();
		this.panelWolfDialog = new System.Windows.Forms.Panel();
		this.checkBoxDelNotes = new System.Windows.Forms.CheckBox();
		this.timerEndDialog = new System.Windows.Forms.Timer();
		this.buttonCancel = new System.Windows.Forms.Button();
		this.panelWolfDialog.SuspendLayout();
		this.SuspendLayout();
		// 
		// buttonAppend
		// 
		this.buttonAppend.Location = new System.Drawing.Point(67, 134);
		this.buttonAppend.Name = "buttonAppend";
		this.buttonAppend.Size = new System.Drawing.Size(71, 44);
		this.buttonAppend.TabIndex = 0;
		this.buttonAppend.Text = "Append";
		this.buttonAppend.Click += new System.EventHandler(this.buttonAppend_Click);
		// 
		// buttonOverwrite
		// 
		this.buttonOverwrite.Location = new System.Drawing.Point(142, 134);
		this.buttonOverwrite.Name = "buttonOverwrite";
		this.buttonOverwrite.Size = new System.Drawing.Size(83, 44);
		this.buttonOverwrite.TabIndex = 1;
		this.buttonOverwrite.Text = "Overwrite";
		this.buttonOverwrite.Click += new System.EventHandler(this.buttonOverwrite_Click);
		// 
		// buttonChange
		// 
		this.buttonChange.Location = new System.Drawing.Point(228, 134);
		this.buttonChange.Name = "buttonChange";
		this.buttonChange.Size = new System.Drawing.Size(67, 44);
		this.buttonChange.TabIndex = 2;
		this.buttonChange.Text = "Change";
		this.buttonChange.Click += new System.EventHandler(this.buttonCancel_Click);
		// 
		// labelMessage
		// 
		this.labelMessage.Location = new System.Drawing.Point(14, 10);
		this.labelMessage.Name = "labelMessage";
		this.labelMessage.Size = new System.Drawing.Size(272, 90);
		// 
		// buttonConfirmOverwrite
		// 
		this.buttonConfirmOverwrite.Location = new System.Drawing.Point(8, 134);
		this.buttonConfirmOverwrite.Name = "buttonConfirmOverwrite";
		this.buttonConfirmOverwrite.Size = new System.Drawing.Size(159, 44);
		this.buttonConfirmOverwrite.TabIndex = 3;
		this.buttonConfirmOverwrite.Text = "Confirm Overwrite";
		this.buttonConfirmOverwrite.Click += new System.EventHandler(this.buttonConfirmOverwrite_Click);
		// 
		// panelWolfDialog
		// 
		this.panelWolfDialog.Controls.Add(this.buttonCancel);
		this.panelWolfDialog.Controls.Add(this.checkBoxDelNotes);
		this.panelWolfDialog.Controls.Add(this.labelMessage);
		this.panelWolfDialog.Controls.Add(this.buttonChange);
		this.panelWolfDialog.Controls.Add(this.buttonAppend);
		this.panelWolfDialog.Controls.Add(this.buttonOverwrite);
		this.panelWolfDialog.Controls.Add(this.buttonConfirmOverwrite);
		this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
		this.panelWolfDialog.Name = "panelWolfDialog";
		this.panelWolfDialog.Size = new System.Drawing.Size(298, 191);
		// 
		// checkBoxDelNotes
		// 
		this.checkBoxDelNotes.Location = new System.Drawing.Point(46, 101);
		this.checkBoxDelNotes.Name = "checkBoxDelNotes";
		this.checkBoxDelNotes.Size = new System.Drawing.Size(206, 25);
		this.checkBoxDelNotes.TabIndex = 4;
		this.checkBoxDelNotes.Text = "Delete location notes";
		// 
		// timerEndDialog
		// 
		this.timerEndDialog.Interval = 200;
		this.timerEndDialog.Tick += new System.EventHandler(this.timerEndDialog_Tick);
		// 
		// buttonCancel
		// 
		this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.buttonCancel.Location = new System.Drawing.Point(3, 134);
		this.buttonCancel.Name = "buttonCancel";
		this.buttonCancel.Size = new System.Drawing.Size(61, 44);
		this.buttonCancel.TabIndex = 6;
		this.buttonCancel.Text = "Cancel";
		// 
		// OverwriteLocation
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.AutoScroll = true;
		this.ClientSize = new System.Drawing.Size(306, 200);
		this.Controls.Add(this.panelWolfDialog);

		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "OverwriteLocation";
		this.Text = "Overwrite";
		this.Closing += new System.ComponentModel.CancelEventHandler(this.OverwriteLocation_Closing);
		this.panelWolfDialog.ResumeLayout(false);
		this.ResumeLayout(false);

	}
	#endregion

}
}
