/*
 * Lists the workflow programs returned by WorkFlowManager, marks the one whose file path matches
 * the "Selected" value under the "WorkFlow" registry key, and saves the user's choice back to that
 * key. InitList keeps _files in the same order as the list items, so a list index picks its file
 * directly. Choosing Select writes the path, rebuilds the list and closes the form with OK. The
 * caption bar's Close button passes its result through as the form's DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class Workflow_Select : Form, IWolfDialog
	{
		/// <summary>
		/// Item i of listBoxPrograms is built from _files[i]; buttonActivate_Click depends on that
		/// order.
		/// </summary>
		private string[] _files;
		private WolfErrorLog _errorlog;
		WolfCaptionBar _wolfcaptionbar;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListBox listBoxPrograms;
		private System.Windows.Forms.Button buttonActivate;
		private System.Windows.Forms.LinkLabel linkLabelDel;
		private System.Windows.Forms.LinkLabel linkLabelNew;
		private System.Windows.Forms.Label label1;
		private Panel panelWolfDialog;

		public Workflow_Select(WolfErrorLog errorlog)
		{
			_errorlog = errorlog;
			InitializeComponent();
			SetupWolfDialog();
			InitList();
		}

		private void InitList()
		{
			listBoxPrograms.Items.Clear();
			// The default "" lets ToLower run when nothing is stored yet. The comparison ignores
			// case, so "C:\Flows\A.xml" matches "c:\flows\a.xml".
			string selected = (string)new WolfRegistry("WorkFlow").GetRegistryItem("Selected","");
			_files = WorkFlowManager.WorkFlowPrograms();
			// A null array leaves the list empty, and then Select can only show the "select a
			// program" message.
			if(_files == null) return;
			foreach(string file in _files)
			{
				// Each program file is loaded only to read the name that is displayed for it.
				WorkFlowProgram program = new WorkFlowProgram(file,_errorlog);
				string name = program.ProgramName;
				if(file.ToLower().CompareTo(selected.ToLower()) == 0)
					name += " (Selected)";
				listBoxPrograms.Items.Add(name);
			}
		}

		public void SetupWolfDialog()
		{
			WolfFormStyles.ExpandLaptopSize(this,WolfFormStyles.ExpandMode.AutoWidthScreen);
			WolfFormStyles.SetWorkingClientSize(this,this.panelWolfDialog,WorkingSizeFlags.ExpandWidth | WorkingSizeFlags.ExpandHeight);
			WolfFormStyles.SetStyle(this);
			// Created with a Close caption button; the handler below copies that button's result
			// into DialogResult.
			_wolfcaptionbar = new WolfCaptionBar(this,panelWolfDialog,false, WolfCaptionBar.ButtonType.Close);
			_wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);
			_wolfcaptionbar.AutoSetControlWidth(listBoxPrograms);
			WolfFormStyles.SetButtonText(buttonActivate,WolfFormStyles.ButtonText.Apply,false);
			WolfButtonLayout buttons = new WolfButtonLayout(panelWolfDialog);
			buttons.AddButton(buttonActivate);
			buttons.Layout();
		}

		private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
		{
			DialogResult = arg.result;
		}

		private void buttonActivate_Click(object sender, System.EventArgs e)
		{
			string folder = new WolfPaths().WolfFlowFolder;
			int index = listBoxPrograms.SelectedIndex;
			// SelectedIndex is -1 when no item is selected.
			if(index < 0)
			{
				WolfMessageBox.DisplayMessage(this,"Please select a program!","Error",WolfMessageBox.MessageType.Error,WolfMessageBox.MessageButtons.OK);
				return;
			}
			string file = _files[index];
			// The full file path is stored, which is the same form InitList compares against.
			new WolfRegistry("WorkFlow").WriteRegistryItem("Selected",file);
			// The list is rebuilt so that the " (Selected)" mark moves to the new choice before
			// the form closes.
			InitList();
			DialogResult = DialogResult.OK;
		}

		private void linkLabelDel_Click(object sender, System.EventArgs e)
		{
		}

		private void linkLabelNew_Click(object sender, System.EventArgs e)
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listBoxPrograms = new System.Windows.Forms.ListBox();
			this.buttonActivate = new System.Windows.Forms.Button();
			this.linkLabelDel = new System.Windows.Forms.LinkLabel();
			this.linkLabelNew = new System.Windows.Forms.LinkLabel();
			this.label1 = new System.Windows.Forms.Label();
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			// 
			// listBoxPrograms
			// 
			this.listBoxPrograms.Location = new System.Drawing.Point(4, 25);
			this.listBoxPrograms.Name = "listBoxPrograms";
			this.listBoxPrograms.Size = new System.Drawing.Size(211, 178);
			this.listBoxPrograms.TabIndex = 0;
			// 
			// buttonActivate
			// 
			this.buttonActivate.Location = new System.Drawing.Point(137, 214);
			this.buttonActivate.Name = "buttonActivate";
			this.buttonActivate.Size = new System.Drawing.Size(78, 40);
			this.buttonActivate.TabIndex = 1;
			this.buttonActivate.Text = "Select";
			this.buttonActivate.Click += new System.EventHandler(this.buttonActivate_Click);
			// 
			// linkLabelDel
			// 
			this.linkLabelDel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
			this.linkLabelDel.Location = new System.Drawing.Point(4, 214);
			this.linkLabelDel.Name = "linkLabelDel";
			this.linkLabelDel.Size = new System.Drawing.Size(50, 20);
			this.linkLabelDel.TabIndex = 3;
			this.linkLabelDel.Text = "Delete";
			this.linkLabelDel.Click += new System.EventHandler(this.linkLabelDel_Click);
			// 
			// linkLabelNew
			// 
			this.linkLabelNew.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
			this.linkLabelNew.Location = new System.Drawing.Point(4, 234);
			this.linkLabelNew.Name = "linkLabelNew";
			this.linkLabelNew.Size = new System.Drawing.Size(50, 20);
			this.linkLabelNew.TabIndex = 4;
			this.linkLabelNew.Text = "New";
			this.linkLabelNew.Click += new System.EventHandler(this.linkLabelNew_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(4, 2);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(131, 20);
			this.label1.Text = "Workflow Programs";
			// 
			// panelWolfDialog
			// 
			this.panelWolfDialog.Controls.Add(this.label1);
			this.panelWolfDialog.Controls.Add(this.listBoxPrograms);
			this.panelWolfDialog.Controls.Add(this.linkLabelNew);
			this.panelWolfDialog.Controls.Add(this.buttonActivate);
			this.panelWolfDialog.Controls.Add(this.linkLabelDel);
			this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(219, 258);
			// 
			// Workflow_Select
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(224, 264);
			this.Controls.Add(this.panelWolfDialog);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Workflow_Select";
			this.Text = "Select Workflow";
			this.panelWolfDialog.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
