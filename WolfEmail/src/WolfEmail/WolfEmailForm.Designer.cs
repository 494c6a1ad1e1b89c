using System;
using System.Drawing;
using System.Windows.Forms;

namespace com.PrineRex.WolfEmail {
    partial class WolfEmailForm {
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WolfEmailForm));
            this.buttonSend = new System.Windows.Forms.Button();
            this.timerTryToSend = new System.Windows.Forms.Timer(this.components);
            this.labelStatus = new System.Windows.Forms.Label();
            this.timerAllSent = new System.Windows.Forms.Timer(this.components);
            this.groupBoxSend = new System.Windows.Forms.GroupBox();
            this.linkLabelClearEmailList = new System.Windows.Forms.LinkLabel();
            this.comboBoxToEmails = new System.Windows.Forms.ComboBox();
            this.linkLabelMinimize = new System.Windows.Forms.LinkLabel();
            this.linkLabelCancelSend = new System.Windows.Forms.LinkLabel();
            this.textBoxBody = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxSubj = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.linkLabelLocation = new System.Windows.Forms.LinkLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.timerQUE = new System.Windows.Forms.Timer(this.components);
            this.dropSendWhat = new System.Windows.Forms.ComboBox();
            this.dropSendFormat = new System.Windows.Forms.ComboBox();
            this.groupBoxSend.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonSend
            // 
            this.buttonSend.Location = new System.Drawing.Point(355, 276);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(179, 37);
            this.buttonSend.TabIndex = 5;
            this.buttonSend.Text = "Queue to Send";
            this.buttonSend.UseVisualStyleBackColor = true;
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // timerTryToSend
            // 
            this.timerTryToSend.Interval = 1000;
            this.timerTryToSend.Tick += new System.EventHandler(this.timerTryToSend_Tick);
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new System.Drawing.Point(13, 394);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(93, 17);
            this.labelStatus.TabIndex = 1;
            this.labelStatus.Text = "Starting up....";
            // 
            // timerAllSent
            // 
            this.timerAllSent.Interval = 5000;
            this.timerAllSent.Tick += new System.EventHandler(this.timerAllSent_Tick);
            // 
            // groupBoxSend
            // 
            this.groupBoxSend.Controls.Add(this.dropSendFormat);
            this.groupBoxSend.Controls.Add(this.dropSendWhat);
            this.groupBoxSend.Controls.Add(this.linkLabelClearEmailList);
            this.groupBoxSend.Controls.Add(this.comboBoxToEmails);
            this.groupBoxSend.Controls.Add(this.linkLabelMinimize);
            this.groupBoxSend.Controls.Add(this.linkLabelCancelSend);
            this.groupBoxSend.Controls.Add(this.textBoxBody);
            this.groupBoxSend.Controls.Add(this.label5);
            this.groupBoxSend.Controls.Add(this.textBoxSubj);
            this.groupBoxSend.Controls.Add(this.label4);
            this.groupBoxSend.Controls.Add(this.linkLabelLocation);
            this.groupBoxSend.Controls.Add(this.label2);
            this.groupBoxSend.Controls.Add(this.buttonSend);
            this.groupBoxSend.Controls.Add(this.label1);
            this.groupBoxSend.Location = new System.Drawing.Point(16, 12);
            this.groupBoxSend.Name = "groupBoxSend";
            this.groupBoxSend.Size = new System.Drawing.Size(561, 363);
            this.groupBoxSend.TabIndex = 0;
            this.groupBoxSend.TabStop = false;
            this.groupBoxSend.Text = "Send Email";
            // 
            // linkLabelClearEmailList
            // 
            this.linkLabelClearEmailList.AutoSize = true;
            this.linkLabelClearEmailList.Location = new System.Drawing.Point(493, 79);
            this.linkLabelClearEmailList.Name = "linkLabelClearEmailList";
            this.linkLabelClearEmailList.Size = new System.Drawing.Size(41, 17);
            this.linkLabelClearEmailList.TabIndex = 7;
            this.linkLabelClearEmailList.TabStop = true;
            this.linkLabelClearEmailList.Text = "Clear";
            this.linkLabelClearEmailList.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelClearEmailList_LinkClicked);
            // 
            // comboBoxToEmails
            // 
            this.comboBoxToEmails.FormattingEnabled = true;
            this.comboBoxToEmails.Location = new System.Drawing.Point(96, 76);
            this.comboBoxToEmails.Name = "comboBoxToEmails";
            this.comboBoxToEmails.Size = new System.Drawing.Size(386, 24);
            this.comboBoxToEmails.TabIndex = 0;
            // 
            // linkLabelMinimize
            // 
            this.linkLabelMinimize.AutoSize = true;
            this.linkLabelMinimize.Location = new System.Drawing.Point(349, 332);
            this.linkLabelMinimize.Name = "linkLabelMinimize";
            this.linkLabelMinimize.Size = new System.Drawing.Size(206, 17);
            this.linkLabelMinimize.TabIndex = 9;
            this.linkLabelMinimize.TabStop = true;
            this.linkLabelMinimize.Text = "Minimize and Continue Sending";
            this.linkLabelMinimize.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelMinimize_LinkClicked);
            // 
            // linkLabelCancelSend
            // 
            this.linkLabelCancelSend.AutoSize = true;
            this.linkLabelCancelSend.Location = new System.Drawing.Point(37, 332);
            this.linkLabelCancelSend.Name = "linkLabelCancelSend";
            this.linkLabelCancelSend.Size = new System.Drawing.Size(248, 17);
            this.linkLabelCancelSend.TabIndex = 8;
            this.linkLabelCancelSend.TabStop = true;
            this.linkLabelCancelSend.Text = "Cancel Sending and Delete Messages";
            this.linkLabelCancelSend.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelCancelSend_LinkClicked);
            // 
            // textBoxBody
            // 
            this.textBoxBody.Location = new System.Drawing.Point(96, 161);
            this.textBoxBody.Multiline = true;
            this.textBoxBody.Name = "textBoxBody";
            this.textBoxBody.Size = new System.Drawing.Size(441, 56);
            this.textBoxBody.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(34, 161);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(39, 17);
            this.label5.TabIndex = 7;
            this.label5.Text = "Text:";
            // 
            // textBoxSubj
            // 
            this.textBoxSubj.Location = new System.Drawing.Point(96, 135);
            this.textBoxSubj.Name = "textBoxSubj";
            this.textBoxSubj.Size = new System.Drawing.Size(441, 22);
            this.textBoxSubj.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(34, 135);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 17);
            this.label4.TabIndex = 5;
            this.label4.Text = "Subj:";
            // 
            // linkLabelLocation
            // 
            this.linkLabelLocation.AutoSize = true;
            this.linkLabelLocation.Location = new System.Drawing.Point(155, 42);
            this.linkLabelLocation.Name = "linkLabelLocation";
            this.linkLabelLocation.Size = new System.Drawing.Size(66, 17);
            this.linkLabelLocation.TabIndex = 6;
            this.linkLabelLocation.TabStop = true;
            this.linkLabelLocation.Text = "Locname";
            this.linkLabelLocation.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelLocation_LinkClicked);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(93, 105);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(262, 17);
            this.label2.TabIndex = 1;
            this.label2.Text = "Separate multiple emails with a commas.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(31, 76);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 17);
            this.label1.TabIndex = 2;
            this.label1.Text = "To:";
            // 
            // timerQUE
            // 
            this.timerQUE.Tick += new System.EventHandler(this.timerQUE_Tick);
            // 
            // dropSendWhat
            // 
            this.dropSendWhat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dropSendWhat.FormattingEnabled = true;
            this.dropSendWhat.Items.AddRange(new object[] {
            "Send Location",
            "Send Site"});
            this.dropSendWhat.Location = new System.Drawing.Point(7, 39);
            this.dropSendWhat.Name = "dropSendWhat";
            this.dropSendWhat.Size = new System.Drawing.Size(142, 24);
            this.dropSendWhat.TabIndex = 10;
            this.dropSendWhat.SelectedIndexChanged += new System.EventHandler(this.dropSendWhat_SelectedIndexChanged);
            // 
            // dropSendFormat
            // 
            this.dropSendFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dropSendFormat.FormattingEnabled = true;
            this.dropSendFormat.Location = new System.Drawing.Point(96, 229);
            this.dropSendFormat.Name = "dropSendFormat";
            this.dropSendFormat.Size = new System.Drawing.Size(441, 24);
            this.dropSendFormat.TabIndex = 11;
            // 
            // WolfEmailForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(596, 433);
            this.Controls.Add(this.groupBoxSend);
            this.Controls.Add(this.labelStatus);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WolfEmailForm";
            this.Text = "WolfMail";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WolfEmailForm_FormClosing);
            this.groupBoxSend.ResumeLayout(false);
            this.groupBoxSend.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Button buttonSend;
        private Timer timerTryToSend;
        private Label labelStatus;
        private Timer timerAllSent;
        private GroupBox groupBoxSend;
        private LinkLabel linkLabelLocation;
        private Label label2;
        private Label label1;
        private TextBox textBoxBody;
        private Label label5;
        private TextBox textBoxSubj;
        private Label label4;
        private LinkLabel linkLabelMinimize;
        private LinkLabel linkLabelCancelSend;
        private ComboBox comboBoxToEmails;
        private LinkLabel linkLabelClearEmailList;
        private Timer timerQUE;
        private ComboBox dropSendFormat;
        private ComboBox dropSendWhat;
    }
}
