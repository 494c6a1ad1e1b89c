namespace com.PrineRex.WolfSenseUserInterface
{
    partial class LogOptionsSnapShotKey
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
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
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.checkBoxDelaySnap = new System.Windows.Forms.CheckBox();
            this.linkLabelHelp = new System.Windows.Forms.LinkLabel();
            this.multiPlatformTextDisplayInstructions = new MultiPlatformTextDisplay();
            this.checkBoxIncludeIcon = new System.Windows.Forms.CheckBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.comboBoxOptions = new System.Windows.Forms.ComboBox();
            this.checkBoxQuickFeedback = new System.Windows.Forms.CheckBox();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.checkBoxQuickFeedback);
            this.panelWolfDialog.Controls.Add(this.checkBoxDelaySnap);
            this.panelWolfDialog.Controls.Add(this.linkLabelHelp);
            this.panelWolfDialog.Controls.Add(this.multiPlatformTextDisplayInstructions);
            this.panelWolfDialog.Controls.Add(this.checkBoxIncludeIcon);
            this.panelWolfDialog.Controls.Add(this.buttonCancel);
            this.panelWolfDialog.Controls.Add(this.buttonOK);
            this.panelWolfDialog.Controls.Add(this.comboBoxOptions);
            this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(229, 227);
            // 
            // checkBoxDelaySnap
            // 
            this.checkBoxDelaySnap.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.checkBoxDelaySnap.Location = new System.Drawing.Point(12, 141);
            this.checkBoxDelaySnap.Name = "checkBoxDelaySnap";
            this.checkBoxDelaySnap.Size = new System.Drawing.Size(205, 17);
            this.checkBoxDelaySnap.TabIndex = 6;
            this.checkBoxDelaySnap.Text = "Delay log start for 5 seconds.";
            // 
            // linkLabelHelp
            // 
            this.linkLabelHelp.Location = new System.Drawing.Point(12, 176);
            this.linkLabelHelp.Name = "linkLabelHelp";
            this.linkLabelHelp.Size = new System.Drawing.Size(45, 20);
            this.linkLabelHelp.TabIndex = 5;
            this.linkLabelHelp.Text = "Help";
            this.linkLabelHelp.Click += new System.EventHandler(this.linkLabelHelp_Click);
            // 
            // multiPlatformTextDisplayInstructions
            // 
            this.multiPlatformTextDisplayInstructions.Location = new System.Drawing.Point(4, 4);
            this.multiPlatformTextDisplayInstructions.Name = "multiPlatformTextDisplayInstructions";
            this.multiPlatformTextDisplayInstructions.Size = new System.Drawing.Size(222, 68);
            this.multiPlatformTextDisplayInstructions.TabIndex = 4;
            // 
            // checkBoxIncludeIcon
            // 
            this.checkBoxIncludeIcon.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.checkBoxIncludeIcon.Location = new System.Drawing.Point(12, 121);
            this.checkBoxIncludeIcon.Name = "checkBoxIncludeIcon";
            this.checkBoxIncludeIcon.Size = new System.Drawing.Size(208, 20);
            this.checkBoxIncludeIcon.TabIndex = 3;
            this.checkBoxIncludeIcon.Text = "Include Snap-Shot Icon on Menu";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(63, 165);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(72, 47);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(141, 165);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(72, 47);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // comboBoxOptions
            // 
            this.comboBoxOptions.Location = new System.Drawing.Point(12, 78);
            this.comboBoxOptions.Name = "comboBoxOptions";
            this.comboBoxOptions.Size = new System.Drawing.Size(201, 27);
            this.comboBoxOptions.TabIndex = 0;
            // 
            // checkBoxQuickFeedback
            // 
            this.checkBoxQuickFeedback.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.checkBoxQuickFeedback.Location = new System.Drawing.Point(12, 105);
            this.checkBoxQuickFeedback.Name = "checkBoxQuickFeedback";
            this.checkBoxQuickFeedback.Size = new System.Drawing.Size(205, 17);
            this.checkBoxQuickFeedback.TabIndex = 7;
            this.checkBoxQuickFeedback.Text = "Quick Feedback for Snap Shot";
            // 
            // LogOptionsSnapShotKey
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(236, 240);
            this.ControlBox = false;
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LogOptionsSnapShotKey";
            this.Text = "SnapShot Key Setup";
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelWolfDialog;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.ComboBox comboBoxOptions;
        private System.Windows.Forms.CheckBox checkBoxIncludeIcon;
        private MultiPlatformTextDisplay multiPlatformTextDisplayInstructions;
        private System.Windows.Forms.LinkLabel linkLabelHelp;
        private System.Windows.Forms.CheckBox checkBoxDelaySnap;
        private System.Windows.Forms.CheckBox checkBoxQuickFeedback;
    }
}
