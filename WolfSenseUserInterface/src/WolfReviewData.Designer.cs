namespace com.PrineRex.WolfSenseUserInterface
{
    partial class WolfReviewData
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.panelGridandText = new System.Windows.Forms.Panel();
            this.panelGrid = new System.Windows.Forms.Panel();
            this.dataGrid = new System.Windows.Forms.DataGrid();
            this.panelText = new System.Windows.Forms.Panel();
            this.linkLabelRefresh = new System.Windows.Forms.LinkLabel();
            this.linkLabelStats = new System.Windows.Forms.LinkLabel();
            this.linkLabelLocationName = new System.Windows.Forms.LinkLabel();
            this.panelStats = new System.Windows.Forms.Panel();
            this.labelStatsInfo = new System.Windows.Forms.Label();
            this.timerRefresh = new System.Windows.Forms.Timer();
            this.panelGridandText.SuspendLayout();
            this.panelGrid.SuspendLayout();
            this.panelText.SuspendLayout();
            this.panelStats.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelGridandText
            // 
            this.panelGridandText.Controls.Add(this.panelGrid);
            this.panelGridandText.Controls.Add(this.panelText);
            this.panelGridandText.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelGridandText.Location = new System.Drawing.Point(0, 0);
            this.panelGridandText.Name = "panelGridandText";
            this.panelGridandText.Size = new System.Drawing.Size(244, 157);
            // 
            // panelGrid
            // 
            this.panelGrid.Controls.Add(this.dataGrid);
            this.panelGrid.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelGrid.Location = new System.Drawing.Point(0, 36);
            this.panelGrid.Name = "panelGrid";
            this.panelGrid.Size = new System.Drawing.Size(244, 121);
            // 
            // dataGrid
            // 
            this.dataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid.Location = new System.Drawing.Point(0, 0);
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.Size = new System.Drawing.Size(244, 121);
            this.dataGrid.TabIndex = 0;
            // 
            // panelText
            // 
            this.panelText.Controls.Add(this.linkLabelRefresh);
            this.panelText.Controls.Add(this.linkLabelStats);
            this.panelText.Controls.Add(this.linkLabelLocationName);
            this.panelText.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelText.Location = new System.Drawing.Point(0, 0);
            this.panelText.Name = "panelText";
            this.panelText.Size = new System.Drawing.Size(244, 30);
            // 
            // linkLabelRefresh
            // 
            this.linkLabelRefresh.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
            this.linkLabelRefresh.Location = new System.Drawing.Point(183, 7);
            this.linkLabelRefresh.Name = "linkLabelRefresh";
            this.linkLabelRefresh.Size = new System.Drawing.Size(58, 20);
            this.linkLabelRefresh.TabIndex = 4;
            this.linkLabelRefresh.Text = "Refresh";
            this.linkLabelRefresh.Click += new System.EventHandler(this.linkLabelRefresh_Click);
            // 
            // linkLabelStats
            // 
            this.linkLabelStats.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
            this.linkLabelStats.Location = new System.Drawing.Point(133, 7);
            this.linkLabelStats.Name = "linkLabelStats";
            this.linkLabelStats.Size = new System.Drawing.Size(42, 20);
            this.linkLabelStats.TabIndex = 5;
            this.linkLabelStats.Text = "Stats";
            this.linkLabelStats.Click += new System.EventHandler(this.linkLabelStats_Click);
            // 
            // linkLabelLocationName
            // 
            this.linkLabelLocationName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline);
            this.linkLabelLocationName.Location = new System.Drawing.Point(2, 7);
            this.linkLabelLocationName.Name = "linkLabelLocationName";
            this.linkLabelLocationName.Size = new System.Drawing.Size(128, 20);
            this.linkLabelLocationName.TabIndex = 3;
            this.linkLabelLocationName.Text = "Select Location";
            this.linkLabelLocationName.Click += new System.EventHandler(this.linkLabelSelect_Click);
            // 
            // panelStats
            // 
            this.panelStats.Controls.Add(this.labelStatsInfo);
            this.panelStats.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelStats.Location = new System.Drawing.Point(0, 163);
            this.panelStats.Name = "panelStats";
            this.panelStats.Size = new System.Drawing.Size(244, 39);
            // 
            // labelStatsInfo
            // 
            this.labelStatsInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelStatsInfo.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.labelStatsInfo.Location = new System.Drawing.Point(0, 0);
            this.labelStatsInfo.Name = "labelStatsInfo";
            this.labelStatsInfo.Size = new System.Drawing.Size(244, 23);
            this.labelStatsInfo.Text = "Stats";
            // 
            // timerRefresh
            // 
            this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
            // 
            // WolfReviewData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelStats);
            this.Controls.Add(this.panelGridandText);
            this.Name = "WolfReviewData";
            this.Size = new System.Drawing.Size(244, 202);
            this.panelGridandText.ResumeLayout(false);
            this.panelGrid.ResumeLayout(false);
            this.panelText.ResumeLayout(false);
            this.panelStats.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelGridandText;
        private System.Windows.Forms.Panel panelGrid;
        private System.Windows.Forms.Panel panelText;
        private System.Windows.Forms.Panel panelStats;
        private System.Windows.Forms.DataGrid dataGrid;
        private System.Windows.Forms.LinkLabel linkLabelRefresh;
        private System.Windows.Forms.LinkLabel linkLabelStats;
        private System.Windows.Forms.LinkLabel linkLabelLocationName;
        private System.Windows.Forms.Timer timerRefresh;
        private System.Windows.Forms.Label labelStatsInfo;
    }
}
