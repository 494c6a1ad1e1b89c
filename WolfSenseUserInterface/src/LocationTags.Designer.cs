using com.PrineRex.Utilities;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Summary description for LocationTags.
	/// </summary>
	public class LocationTags : System.Windows.Forms.Form, IWolfDialog
	{
		private com.PrineRex.Utilities.WolfSettings _wolfSettings;
		private WolfCaptionBar _wolfcaptionbar;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.LinkLabel linkLabelHelp;
		private System.Windows.Forms.Panel panelWolfDialog;
        private System.Windows.Forms.LinkLabel lnkSelectLocation;
        private System.Windows.Forms.TextBox txtLocationTag;
        private System.Windows.Forms.Label lblPreface;

        public enum LocationTagTypes
        {
            DontUse = 0,
            SyncWithLocations = 1,
            Custom = 2
        }

        public LocationTags(WolfSettings ws)
		{
            _wolfSettings = ws;
			//
			// Required for Windows Form Designer support
			//
            InitializeComponent();

            SetupWolfDialog();

            lblPreface.Text = "Location tags are used to identify real time live readings sent to PrineRexLive. Enter location tag below or select a tag from the logger site and locations.";
            lnkSelectLocation.Text = "Select Tag from Sites/Locations";
            string RegStore = "Software\\PrineRex\\WolfSense20XX\\PrineRexLive";
            string tag = (string)RegistryRelated.GetRegistryItem(RegStore, "locationtag", "");
            this.txtLocationTag.Text = tag;
            this.txtLocationTag.MaxLength = 200;


		}

        public void SetupWolfDialog()
        {
            WolfFormStyles.SetStyle(this);
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);
            WolfFormStyles.SetWorkingClientSize(this, this.panelWolfDialog, 3);
            _wolfcaptionbar = new WolfCaptionBar(this, this.panelWolfDialog, true, WolfCaptionBar.ButtonType.Ok);
            _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(this._wolfcaptionbar_CaptionButtonClicked);

            WolfFormStyles.SetButtonText(this.buttonOK, WolfFormStyles.ButtonText.Ok, false);
            WolfFormStyles.SetButtonText(this.buttonCancel, WolfFormStyles.ButtonText.Cancel, false);
            WolfFormStyles.SetButtonText(this.linkLabelHelp, WolfFormStyles.ButtonText.HelpSymbol, false);

            LayoutGrid lg = new LayoutGrid(this, this.panelWolfDialog, 12, 4);
            lg.Buttons.AddButton(this.buttonCancel);
            lg.Buttons.AddButton(this.buttonOK, 100);
            lg.CreateLayoutGrid();

            lg.PositionControl(this.lblPreface, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Triple, LayoutGrid.FontSizeMode.Normal);
            lg.PositionControl(this.txtLocationTag, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);
            lg.PositionControl(this.lnkSelectLocation, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);
            lg.PositionControl(this.linkLabelHelp, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Leave, LayoutGrid.HorizCenterMode.Right);

        }
        #region "Dialog Functions"
        void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            DoOK();
        }




        private void linkLabelHelp_Click(object sender, EventArgs e)
        {
            Help.Show("LocationTags", this);

        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            DoOK();
        }
        private void DoOK()
        {

            bool Success = StoreLocationTag(this.txtLocationTag.Text.Trim());
            if (!Success)
            {
                string SampleBadChars = FileRelated.GetBadCharsForDisplay(true);
                WolfMessageBox.DisplayMessage(this, "Invalid name for Location Tag, do not use the following characters: " + SampleBadChars + "'", WolfMessageBox.GenericCaptions.Error, WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
            }
            else
            {
                WolfMessageBox.DisplayMessage(this, "Success. The location tag will be transmitted to PrineRexLive with all subsequent live readings.", WolfMessageBox.GenericCaptions.Info, WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
                DialogResult = DialogResult.OK;
            }


        }

        public static bool StoreLocationTag(string text)
        {
            char oc = '\'';
            if (!FileRelated.IsSafeNameFolderOK(text) || text.IndexOf(oc) >= 0)
            {

                return false;
            }
            string RegStore = "Software\\PrineRex\\WolfSense20XX\\PrineRexLive";
            RegistryRelated.WriteRegistryItem(RegStore, "locationtag", text);
            return true;

        }
        public static bool StoreLocationTagFromSelectedLocation(WolfSettings set)
        {
            if (set == null)
            {
                return false;
            }
            string fullpath = set.LoggerSettings.LocationName;
            string rootpath = set.LoggerSettings.RootSitePath;
            string justextra = StringRelated.RemoveRootPath(fullpath, rootpath);
            string noextra = DirectoryRelated.RemoveExt(justextra);
            return StoreLocationTag(noextra);
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

      



        private void lnkSelectLocation_Click(object sender, EventArgs e)
        {
            string sep = this._wolfSettings.LoggerSettings.LocationName;
            SelectLocation selectloc = new SelectLocation(this._wolfSettings, WolfSenseLocations.ControlsMode.Partial);
            DialogResult result = selectloc.ShowDialog();
            if (result == DialogResult.OK)
            {
                string relpath = StringRelated.RemoveRootPath(this._wolfSettings.LoggerSettings.LocationName, this._wolfSettings.LoggerSettings.RootSitePath);
                relpath = DirectoryRelated.RemoveExt(relpath);
                this.txtLocationTag.Text = relpath;
            }
            this._wolfSettings.LoggerSettings.LocationName = sep;
        }








        #endregion
        #region "Windows Generated Code"
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region "Windows Form Designer generated code"
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.linkLabelHelp = new System.Windows.Forms.LinkLabel();
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.lnkSelectLocation = new System.Windows.Forms.LinkLabel();
            this.txtLocationTag = new System.Windows.Forms.TextBox();
            this.lblPreface = new System.Windows.Forms.Label();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(198, 381);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(98, 51);
            this.buttonOK.TabIndex = 11;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(123, 379);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(72, 53);
            this.buttonCancel.TabIndex = 13;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // linkLabelHelp
            // 
            this.linkLabelHelp.Location = new System.Drawing.Point(17, 305);
            this.linkLabelHelp.Name = "linkLabelHelp";
            this.linkLabelHelp.Size = new System.Drawing.Size(57, 20);
            this.linkLabelHelp.TabIndex = 18;
            this.linkLabelHelp.Text = "?";
            this.linkLabelHelp.Click += new System.EventHandler(this.linkLabelHelp_Click);
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.lnkSelectLocation);
            this.panelWolfDialog.Controls.Add(this.txtLocationTag);
            this.panelWolfDialog.Controls.Add(this.lblPreface);
            this.panelWolfDialog.Controls.Add(this.linkLabelHelp);
            this.panelWolfDialog.Controls.Add(this.buttonCancel);
            this.panelWolfDialog.Controls.Add(this.buttonOK);
            this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(311, 448);
            // 
            // lnkSelectLocation
            // 
            this.lnkSelectLocation.Location = new System.Drawing.Point(17, 123);
            this.lnkSelectLocation.Name = "lnkSelectLocation";
            this.lnkSelectLocation.Size = new System.Drawing.Size(222, 20);
            this.lnkSelectLocation.TabIndex = 21;
            this.lnkSelectLocation.Text = "Select Location";
            this.lnkSelectLocation.Click += new System.EventHandler(this.lnkSelectLocation_Click);
            // 
            // txtLocationTag
            // 
            this.txtLocationTag.Location = new System.Drawing.Point(17, 61);
            this.txtLocationTag.Name = "txtLocationTag";
            this.txtLocationTag.Size = new System.Drawing.Size(100, 27);
            this.txtLocationTag.TabIndex = 20;
            // 
            // lblPreface
            // 
            this.lblPreface.Location = new System.Drawing.Point(17, 23);
            this.lblPreface.Name = "lblPreface";
            this.lblPreface.Size = new System.Drawing.Size(100, 20);
            this.lblPreface.Text = "Preamble";
            // 
            // LocationTags
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(318, 455);
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LocationTags";
            this.Text = "Location Tags";
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
