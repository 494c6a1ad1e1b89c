/*
 * Shows a workflow question step as a modal dialog that offers up to three answers as radio
 * buttons. The caller sets Data and calls Go, which fills the label, caption and answer buttons
 * from the WorkFlowData and shows the dialog. On Next, Go writes the chosen answer's target step
 * into Data.Next through LookUpAnswer. Go returns Again when Next is pressed with nothing
 * selected, Back or Cancel for those buttons, and Error for missing data or any exception. An
 * Instructions link appears only when the step has instructions.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using com.PrineRex.Analysis;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    public class Workflow_Question : System.Windows.Forms.Form, IWolfDialog, IWorkFlow
    {
        WolfCaptionBar  _wolfcaptionbar;
	    
        private System.Windows.Forms.Button    buttonBack;
        private System.Windows.Forms.Button    buttonNext;
        private System.Windows.Forms.Button    buttonCancel;
        private System.Windows.Forms.Label    labelnfo;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton3;
        private System.Windows.Forms.LinkLabel linkLabelMore;
        private System.Windows.Forms.Panel panelWolfDialog;

        private System.ComponentModel.IContainer components = null;

        private WorkFlowData _data;

        public Workflow_Question()
        {
            InitializeComponent();
            SetupWolfDialog();
        }

        public void SetupWolfDialog()
        {
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.AutoWidthScreen);

            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);

            WolfFormStyles.SetStyle(this);

            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.None);

            WolfFormStyles.SetButtonText(buttonBack, WolfFormStyles.ButtonText.Back, false);
            WolfFormStyles.SetButtonText(buttonNext, WolfFormStyles.ButtonText.Next,  true);
            WolfFormStyles.SetButtonText(buttonCancel, WolfFormStyles.ButtonText.Cancel,  false);

            _wolfcaptionbar.AutoSetControlWidth(labelnfo);

            WolfButtonLayout buttonlayout = new WolfButtonLayout(this.panelWolfDialog);

            buttonlayout.AddButton(buttonCancel);
            buttonlayout.AddButton(buttonBack);
            buttonlayout.AddButton(buttonNext);

            buttonlayout.Layout();
        }

        public WorkFlowData Data
        {
            get {return _data;}
            set{_data = value;}
        }

        public WorkFlowResults Go()
        {
            try
            {
                if (_data == null) return WorkFlowResults.Error;

                labelnfo.Text = _data.InfoLine;
                this.Text = _data.Caption;

                // The link shows only for non-empty Instructions, so linkLabelMore_Click is
                // reachable only when there is text to display.
                if (_data.Instructions != null && _data.Instructions.Length>0)
                    linkLabelMore.Visible = true;
                else
                    linkLabelMore.Visible = false;

                string [] answers = _data.GetQuestions();

                // There are exactly three answer slots; a fourth answer makes buttons[3] throw,
                // and the catch turns that into Error.
                RadioButton [] buttons = new RadioButton[]{radioButton1,radioButton2,radioButton3};

                // Every slot starts hidden and disabled, so slots left over from an earlier step
                // are skipped by the selection check, which counts enabled buttons only.
                for(int i=0; i<buttons.Length;i++)
                {
                    buttons[i].Visible = false;
                    buttons[i].Enabled = false;
                }

                int cnt = 0;

                // Answers fill the slots in order, so answer i sits on button i and resolves
                // through LookUpAnswer(i).
                foreach (string p in answers)
                {
                    buttons[cnt].Visible = true;
                    buttons[cnt].Enabled = true;
                    buttons[cnt].Text = p;
                    cnt++;
                }

                DialogResult d = this.ShowDialog();
                
                if (d == DialogResult.Cancel) 
                    return WorkFlowResults.Cancel;
                else if (d == DialogResult.No)
                    return WorkFlowResults.Back;
                else if (d == DialogResult.Yes)
                {
                    bool ok = false;
                    // Radio buttons in one panel allow a single check, so at most one index sets
                    // Next; checking the second of two answers calls LookUpAnswer(1).
                    for(int i=0; i<buttons.Length; i++)
                    {
                        if (buttons[i].Enabled && buttons[i].Checked)
                        {
                            // This overwrites the step's own Next in the shared WorkFlowData, so
                            // the chosen branch stays recorded in Data after Go returns.
                            _data.Next = _data.LookUpAnswer(i);
                            ok = true;
                        }
                    }

                    // With no valid selection the user is told so and Again is returned, leaving
                    // Data.Next unchanged.
                    if (!ok)
                    {
                        WolfMessageBox.DisplayMessage(this, "Please make a selection.", "Select", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
                        return WorkFlowResults.Again;
                    }

                    return WorkFlowResults.Next;
                }    

            }
            catch {}
            return WorkFlowResults.Error;
        }

        #region Event Handlers 
        private void buttonNext_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Yes;
        }

        private void buttonBack_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.No;
       }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
        #endregion

        private void linkLabelMore_Click(object sender, System.EventArgs e)
        {
            // Reads _data.Instructions directly, so this relies on Go having set Data before the
            // link could become visible.
            WolfMessageBox.DisplayMessage(this, _data.Instructions, "Instructions", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
       }

        #region Windows Forms Designer generated code
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonBack = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelnfo = new System.Windows.Forms.Label();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.linkLabelMore = new System.Windows.Forms.LinkLabel();
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonBack
            // 
            this.buttonBack.Location = new System.Drawing.Point(79, 210);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Size = new System.Drawing.Size(68, 38);
            this.buttonBack.TabIndex = 0;
            this.buttonBack.Text = "<< Back";
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            // 
            // buttonNext
            // 
            this.buttonNext.Location = new System.Drawing.Point(153, 210);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(68, 38);
            this.buttonNext.TabIndex = 1;
            this.buttonNext.Text = "Next >>";
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(5, 210);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(57, 38);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelnfo
            // 
            this.labelnfo.Location = new System.Drawing.Point(5, 4);
            this.labelnfo.Name = "labelnfo";
            this.labelnfo.Size = new System.Drawing.Size(216, 81);
            this.labelnfo.Text = "label1";
            // 
            // radioButton1
            // 
            this.radioButton1.Location = new System.Drawing.Point(20, 91);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(204, 20);
            this.radioButton1.TabIndex = 4;
            this.radioButton1.Text = "radioButton1";
            // 
            // radioButton2
            // 
            this.radioButton2.Location = new System.Drawing.Point(20, 117);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(204, 20);
            this.radioButton2.TabIndex = 5;
            this.radioButton2.Text = "radioButton2";
            // 
            // radioButton3
            // 
            this.radioButton3.Location = new System.Drawing.Point(20, 143);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new System.Drawing.Size(204, 20);
            this.radioButton3.TabIndex = 6;
            this.radioButton3.Text = "radioButton3";
            // 
            // linkLabelMore
            // 
            this.linkLabelMore.Location = new System.Drawing.Point(5, 176);
            this.linkLabelMore.Name = "linkLabelMore";
            this.linkLabelMore.Size = new System.Drawing.Size(201, 20);
            this.linkLabelMore.TabIndex = 7;
            this.linkLabelMore.Text = "Instructions...";
            this.linkLabelMore.Click += new System.EventHandler(this.linkLabelMore_Click);
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.labelnfo);
            this.panelWolfDialog.Controls.Add(this.linkLabelMore);
            this.panelWolfDialog.Controls.Add(this.buttonBack);
            this.panelWolfDialog.Controls.Add(this.radioButton3);
            this.panelWolfDialog.Controls.Add(this.buttonNext);
            this.panelWolfDialog.Controls.Add(this.radioButton2);
            this.panelWolfDialog.Controls.Add(this.buttonCancel);
            this.panelWolfDialog.Controls.Add(this.radioButton1);
            this.panelWolfDialog.Location = new System.Drawing.Point(3, 3);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(230, 250);
            // 
            // Workflow_Question
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(235, 255);
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Workflow_Question";
            this.Text = "Workflow_Question";
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

    }

}
