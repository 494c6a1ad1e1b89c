namespace com.PrineRex.WolfSenseUserInterface {
    partial class ExpertLog {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.radioButtonDateTime = new System.Windows.Forms.RadioButton();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.buttonCanel = new System.Windows.Forms.Button();
            this.buttonLog = new System.Windows.Forms.Button();
            this.radioButtonManual = new System.Windows.Forms.RadioButton();
            this.radioButtonAutoInc = new System.Windows.Forms.RadioButton();
            this.labelInfo = new System.Windows.Forms.Label();
            this.labelSite = new System.Windows.Forms.Label();
            this.timerIncrementTime = new System.Windows.Forms.Timer();
            this.radioButtonAppend = new System.Windows.Forms.RadioButton();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.radioButtonAppend);
            this.panelWolfDialog.Controls.Add(this.radioButtonDateTime);
            this.panelWolfDialog.Controls.Add(this.textBox1);
            this.panelWolfDialog.Controls.Add(this.buttonCanel);
            this.panelWolfDialog.Controls.Add(this.buttonLog);
            this.panelWolfDialog.Controls.Add(this.radioButtonManual);
            this.panelWolfDialog.Controls.Add(this.radioButtonAutoInc);
            this.panelWolfDialog.Controls.Add(this.labelInfo);
            this.panelWolfDialog.Controls.Add(this.labelSite);
            this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(241, 291);
            // 
            // radioButtonDateTime
            // 
            this.radioButtonDateTime.Location = new System.Drawing.Point(12, 100);
            this.radioButtonDateTime.Name = "radioButtonDateTime";
            this.radioButtonDateTime.Size = new System.Drawing.Size(100, 20);
            this.radioButtonDateTime.TabIndex = 11;
            this.radioButtonDateTime.Text = "Date Time Stamp";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(43, 174);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(166, 27);
            this.textBox1.TabIndex = 8;
            this.textBox1.Text = "textBoxLocName";
            this.textBox1.GotFocus += new System.EventHandler(this.textBox1_GotFocus);
            this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
            this.textBox1.LostFocus += new System.EventHandler(this.textBox1_LostFocus);
            // 
            // buttonCanel
            // 
            this.buttonCanel.Location = new System.Drawing.Point(77, 216);
            this.buttonCanel.Name = "buttonCanel";
            this.buttonCanel.Size = new System.Drawing.Size(72, 63);
            this.buttonCanel.TabIndex = 6;
            this.buttonCanel.Text = "Cancel";
            this.buttonCanel.Click += new System.EventHandler(this.buttonCanel_Click);
            // 
            // buttonLog
            // 
            this.buttonLog.Location = new System.Drawing.Point(155, 216);
            this.buttonLog.Name = "buttonLog";
            this.buttonLog.Size = new System.Drawing.Size(72, 63);
            this.buttonLog.TabIndex = 5;
            this.buttonLog.Text = "Log It";
            this.buttonLog.Click += new System.EventHandler(this.buttonLog_Click);
            // 
            // radioButtonManual
            // 
            this.radioButtonManual.Location = new System.Drawing.Point(12, 148);
            this.radioButtonManual.Name = "radioButtonManual";
            this.radioButtonManual.Size = new System.Drawing.Size(162, 20);
            this.radioButtonManual.TabIndex = 4;
            this.radioButtonManual.Text = "Manually Entered Name";
            this.radioButtonManual.CheckedChanged += new System.EventHandler(this.radioButtonManual_CheckedChanged);
            // 
            // radioButtonAutoInc
            // 
            this.radioButtonAutoInc.Location = new System.Drawing.Point(12, 74);
            this.radioButtonAutoInc.Name = "radioButtonAutoInc";
            this.radioButtonAutoInc.Size = new System.Drawing.Size(100, 20);
            this.radioButtonAutoInc.TabIndex = 3;
            this.radioButtonAutoInc.Text = "Auto Increment:";
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(12, 42);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(100, 20);
            this.labelInfo.Text = "label2";
            // 
            // labelSite
            // 
            this.labelSite.Location = new System.Drawing.Point(12, 11);
            this.labelSite.Name = "labelSite";
            this.labelSite.Size = new System.Drawing.Size(100, 20);
            this.labelSite.Text = "labelSite";
            // 
            // timerIncrementTime
            // 
            this.timerIncrementTime.Interval = 1000;
            // 
            // radioButtonAppend
            // 
            this.radioButtonAppend.Location = new System.Drawing.Point(13, 124);
            this.radioButtonAppend.Name = "radioButtonAppend";
            this.radioButtonAppend.Size = new System.Drawing.Size(100, 20);
            this.radioButtonAppend.TabIndex = 14;
            this.radioButtonAppend.Text = "Append";
            // 
            // ExpertLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(248, 298);
            this.ControlBox = false;
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExpertLog";
            this.Text = "Save Log To";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ExpertLog_Closing);
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelWolfDialog;
        private System.Windows.Forms.Button buttonCanel;
        private System.Windows.Forms.Button buttonLog;
        private System.Windows.Forms.RadioButton radioButtonManual;
        private System.Windows.Forms.RadioButton radioButtonAutoInc;
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.Label labelSite;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.RadioButton radioButtonDateTime;
        private System.Windows.Forms.Timer timerIncrementTime;
        private System.Windows.Forms.RadioButton radioButtonAppend;
    }
}
