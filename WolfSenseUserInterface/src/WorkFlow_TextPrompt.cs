/*
 * Runs one modal wizard step that shows a caption, an info line and editable text taken from a
 * WorkFlowData, and turns the user's choice into a WorkFlowResults value. Data must be set before
 * Go is called. Go fills the controls and calls ShowDialog. The Cancel, Back and Next buttons set
 * DialogResult to Cancel, No and Yes, and Go maps these to Cancel, Back and Next. On Next, the
 * Validation string can ask for a location-name check, an integer check or both; a failed check
 * shows a message and returns Again, and a passed check copies the text into PromptData. Input
 * mode on the caption bar starts when the text box gets focus, and ends when the instructions link
 * is clicked or the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class WorkFlow_TextPrompt : Form, IWolfDialog, IWorkFlow
	{
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.Button buttonBack;
		private System.Windows.Forms.Label labelInfo;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.LinkLabel linkLabelInstructions;
		private Panel panelWolfDialog;
		WolfCaptionBar _wolfcaptionbar;
		WorkFlowData _data;
		private System.ComponentModel.IContainer components;

		public WorkFlow_TextPrompt()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Called after InitializeComponent because it sizes, styles and lays out the controls
			// that the designer code creates.
			SetupWolfDialog();
		}
		public void SetupWolfDialog()
		{
			WolfFormStyles.ExpandLaptopSize(this,WolfFormStyles.ExpandMode.AutoWidthScreen);
			WolfFormStyles.SetWorkingClientSize(this,this.panelWolfDialog,WorkingSizeFlags.ExpandWidth | WorkingSizeFlags.ExpandHeight);
			WolfFormStyles.SetStyle(this);
			// The focus, instructions and closing handlers call StartInput or EndInput on this
			// caption bar, so it must exist before any of those events can fire.
			_wolfcaptionbar = new WolfCaptionBar(this,panelWolfDialog,true, WolfCaptionBar.ButtonType.None);
			_wolfcaptionbar.AutoSetControlWidth(textBox1);
			_wolfcaptionbar.AutoSetControlWidth(labelInfo);
			WolfFormStyles.SetButtonText(buttonBack,WolfFormStyles.ButtonText.Back,false);
			WolfFormStyles.SetButtonText(buttonNext,WolfFormStyles.ButtonText.Next,true);
			WolfFormStyles.SetButtonText(buttonCancel,WolfFormStyles.ButtonText.Cancel,false);
			WolfButtonLayout buttons = new WolfButtonLayout(panelWolfDialog);
			buttons.AddButton(buttonCancel);
			buttons.AddButton(buttonBack);
			buttons.AddButton(buttonNext);
			buttons.Layout();
			_wolfcaptionbar.AutoSetControlWidth(textBox1);
			_wolfcaptionbar.AutoSetControlWidth(labelInfo);
		}

		/// <summary>
		/// Go returns Error without showing the form if this is still null.
		/// </summary>
		public WorkFlowData Data
		{
			set { _data = value; }
			get { return _data; }
		}

		public WorkFlowResults Go()
		{
			try
			{ 
				if(_data == null) return WorkFlowResults.Error;
				// The link is shown only when Instructions has text, because its click handler
				// displays that text.
				if(_data.Instructions != null && _data.Instructions.Length > 0) 
				{
					linkLabelInstructions.Visible = true;
				}
				else
				{
					linkLabelInstructions.Visible = false;
				}
				labelInfo.Text = _data.InfoLine;
				textBox1.Text = _data.PromptData;
				this.Text = _data.Caption;

				// This blocks until a button handler sets DialogResult. Any result other than
				// Cancel, Yes or No falls through to Error.
				DialogResult result = ShowDialog();
				if(result == DialogResult.Cancel)
					return WorkFlowResults.Cancel;
				else if(result == DialogResult.Yes) 
				{
					// Matching is by case-insensitive substring, so both checks can apply. For
					// example, with "LocationName Integer", an input of "12a" passes the name
					// check, but int.Parse throws, so the integer message is shown and Again is
					// returned.
					if(_data.Validation != null && _data.Validation.Length > 0)
					{
						bool valid = true;
						if(_data.Validation.ToLower().LastIndexOf("locationname") >= 0) 
						{
							if(textBox1.Text.Length <= 0) valid = false;
							if(!FileRelated.IsSafeName(textBox1.Text)) valid = false;
							if(!valid) 
							{
								WolfMessageBox.DisplayMessage(this,"Please enter a valid location name! Can not contain chracters:" +FileRelated.GetBadCharsForDisplay(false),"Invalid Name",WolfMessageBox.MessageType.Error,WolfMessageBox.MessageButtons.OK);
								// PromptData is left unchanged, so if Go is called again the text
								// box is refilled with the earlier value, not the rejected input.
								return WorkFlowResults.Again;
							}
						}
						// valid is still true here, because a failed location check has already
						// returned.
						if(_data.Validation.ToLower().LastIndexOf("integer") >= 0) 
						{
							if(textBox1.Text.Length <= 0) valid = false;
							try
							{
								int i = int.Parse(textBox1.Text);
							}
							catch
							{
								valid = false;
							}
							if(!valid) 
							{
								WolfMessageBox.DisplayMessage(this,"Please enter an integer value!","Invalid Input",WolfMessageBox.MessageType.Error,WolfMessageBox.MessageButtons.OK);
								return WorkFlowResults.Again;
							}
						}
					}
					// Input is written back only after it passes every requested check.
					_data.PromptData = textBox1.Text;
					return WorkFlowResults.Next;
				} 
				else if(result == DialogResult.No)
					return WorkFlowResults.Back;
			}
			catch{}
			// Reached when Data is null, when any exception is swallowed above, or when the dialog
			// result is not one of the three button results.
			return WorkFlowResults.Error;
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult on a modal form closes it. Go reads Cancel as cancel.
			DialogResult = DialogResult.Cancel;
		}

		private void buttonBack_Click(object sender, System.EventArgs e)
		{
			// Go maps No to Back.
			DialogResult = DialogResult.No;
		}

		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			// Go maps Yes to Next, which triggers validation.
			DialogResult = DialogResult.Yes;
		}

		private void textBox1_GotFocus(object sender, System.EventArgs e)
		{
			_wolfcaptionbar.StartInput();
		}

		private void linkLabelInstructions_Click(object sender, System.EventArgs e)
		{
			_wolfcaptionbar.EndInput();
			WolfMessageBox.DisplayMessage(this,_data.Instructions,"Instructions",WolfMessageBox.MessageType.Info,WolfMessageBox.MessageButtons.OK);
		}


		private void WorkFlow_TextPrompt_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Ends input mode however the form is closed.
			_wolfcaptionbar.EndInput();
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonBack = new System.Windows.Forms.Button();
			this.labelInfo = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.linkLabelInstructions = new System.Windows.Forms.LinkLabel();
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(4, 214);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(57, 38);
			this.buttonCancel.TabIndex = 8;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonNext
			// 
			this.buttonNext.Location = new System.Drawing.Point(152, 214);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(68, 38);
			this.buttonNext.TabIndex = 7;
			this.buttonNext.Text = "Next >>";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// buttonBack
			// 
			this.buttonBack.Location = new System.Drawing.Point(78, 214);
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.Size = new System.Drawing.Size(68, 38);
			this.buttonBack.TabIndex = 6;
			this.buttonBack.Text = "<< Back";
			this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
			// 
			// labelInfo
			// 
			this.labelInfo.Location = new System.Drawing.Point(3, 2);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(216, 91);
			this.labelInfo.Text = "label1";
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(4, 106);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(215, 23);
			this.textBox1.TabIndex = 10;
			this.textBox1.Text = "textBox1";
			this.textBox1.GotFocus += new System.EventHandler(this.textBox1_GotFocus);
			// 
			// linkLabelInstructions
			// 
			this.linkLabelInstructions.Location = new System.Drawing.Point(4, 148);
			this.linkLabelInstructions.Name = "linkLabelInstructions";
			this.linkLabelInstructions.Size = new System.Drawing.Size(100, 20);
			this.linkLabelInstructions.TabIndex = 11;
			this.linkLabelInstructions.Text = "Instructions";
			this.linkLabelInstructions.Click += new System.EventHandler(this.linkLabelInstructions_Click);
			// 
			// panelWolfDialog
			// 
			this.panelWolfDialog.Controls.Add(this.labelInfo);
			this.panelWolfDialog.Controls.Add(this.linkLabelInstructions);
			this.panelWolfDialog.Controls.Add(this.buttonBack);
			this.panelWolfDialog.Controls.Add(this.textBox1);
			this.panelWolfDialog.Controls.Add(this.buttonNext);
			this.panelWolfDialog.Controls.Add(this.buttonCancel);
			this.panelWolfDialog.Location = new System.Drawing.Point(2, 2);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(223, 254);
			// 
			// WorkFlow_TextPrompt
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(227, 258);
			this.Controls.Add(this.panelWolfDialog);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WorkFlow_TextPrompt";
			this.Text = "WorkFlow_TextPrompt";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.WorkFlow_TextPrompt_Closing);
			this.panelWolfDialog.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
