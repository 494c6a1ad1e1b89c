/*
 * Shows saved template files whose names start with a given prefix and lets the user pick one. The
 * constructor fills the list from LoadPreviousExperimentFiles, stripping the prefix and the .inf
 * extension, below a fixed first entry meaning no template. Next rebuilds the full path from the
 * chosen name and closes with OK, or closes with Cancel for that first entry. Callers read
 * SelectedPath after an OK result.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using com.PrineRex.Utilities;
using com.PrineRex.Analysis;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Summary description for LoadPreviousExperiment.
	/// </summary>
	public class LoadPreviousExperiment : System.Windows.Forms.Form, IWolfDialog
	{
        private WolfErrorLog _errorlog;
		private WolfCaptionBar _wolfcaptionbar;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Panel panelWolfDialog;
        private Button buttonNext;
        private Label labelInfo;
        private ListBox listBox1;

        public WolfErrorLog ErrorLog
        {
            set { _errorlog = value; }
        }

        /// <summary>
        /// _prefix must be the same value used both to search and to rebuild the path. _selpath
        /// stays empty unless Next finishes with OK.
        /// </summary>
        string _prefix = "";
        string _selpath = "";
		public LoadPreviousExperiment(string prefix, string title)
		{
            _prefix = prefix;
            //
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            this.labelInfo.Text = title;

            listBox1.Items.Add("<Do not use an existing template>");
            // Overrides the title set by InitializeComponent, which runs first.
            Text = "Load Template";
            try
            {
                string[] files = LoadPreviousExperimentFiles( _prefix);
                if (files != null)
                {
                    foreach (string path in files)
                    {                                                
                        string name = Path.GetFileNameWithoutExtension(path);
                        // Strips the prefix from the file name. For example, prefix Exp_ and file
                        // Exp_Run1.inf give Run1, which buttonNext_Click turns back into a path.
                        name = name.Remove(0, _prefix.Length);
                        listBox1.Items.Add(name);
                    }
                }
            }
            catch
            {
            }

            listBox1.SelectedIndex = 0;
            SetupWolfDialog();
            // With only the placeholder entry there is nothing to choose, so the result is preset
            // to Cancel.
            if (listBox1.Items.Count <= 1)
                this.DialogResult = DialogResult.Cancel;


        }

        /// <summary>
        /// Returns the full paths of files named prefix*.inf in the experiment definition folder.
        /// It returns null if building the folder path or the search throws, for example when the
        /// folder does not exist.
        /// </summary>
        public static string[] LoadPreviousExperimentFiles(string prefix)
        {
 			try
            {
                WolfPaths defpath = new WolfPaths();            
                 return Directory.GetFiles(defpath.ExperimentDefinitionFolder, prefix + "*.inf");
            }
            catch
            {
            }
           return null;
        }
        
        public void SetupWolfDialog()
        {
            WolfFormStyles.SetStyle(this);
          WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);

           _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, true, WolfCaptionBar.ButtonType.None);
           _wolfcaptionbar.AutoSetControlWidth(this.listBox1);
           WolfButtonLayout wbl = new WolfButtonLayout(panelWolfDialog);
           wbl.AddButton(this.buttonNext);

           wbl.Layout();
           WolfFormStyles.SetButtonText(buttonNext, WolfFormStyles.ButtonText.Next, false );
        }

        private void buttonNext_Click(object sender, EventArgs e)
        {
          int index = listBox1.SelectedIndex;
            // Index 0 is the placeholder and -1 means nothing is selected; both cancel and leave
            // SelectedPath empty.
            if( index <= 0 )
            {
                this.DialogResult = DialogResult.Cancel;
                return;
            }

            string name = listBox1.Items[index].ToString();

            
            WolfPaths defpath = new WolfPaths();
            // No separator is inserted here. The path matches the listed file only when
            // ExperimentDefinitionFolder ends with one.
            _selpath = defpath.ExperimentDefinitionFolder + _prefix + name + ".inf";
            this.DialogResult = DialogResult.OK;
        }

        public string SelectedPath
        { get { return _selpath; } }

        #region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.labelInfo = new System.Windows.Forms.Label();
            this.buttonNext = new System.Windows.Forms.Button();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.listBox1);
            this.panelWolfDialog.Controls.Add(this.labelInfo);
            this.panelWolfDialog.Controls.Add(this.buttonNext);
            this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(241, 291);
            // 
            // listBox1
            // 
            this.listBox1.Location = new System.Drawing.Point(3, 40);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(235, 162);
            this.listBox1.TabIndex = 12;
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(4, 6);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(234, 20);
            this.labelInfo.Text = "label1";
            // 
            // buttonNext
            // 
            this.buttonNext.Location = new System.Drawing.Point(172, 231);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(66, 42);
            this.buttonNext.TabIndex = 1;
            this.buttonNext.Text = "Next >>";
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // LoadPreviousExperiment
            // 
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(248, 298);
            this.ControlBox = false;
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoadPreviousExperiment";
            this.Text = "Export Data";
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		#endregion
	}
}
