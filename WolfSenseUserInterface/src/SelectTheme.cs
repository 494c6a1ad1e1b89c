/*
 * A modal Windows Forms dialog that lets the user pick a wallpaper from the theme paths
 * ThemeManager reports, or import a bitmap as a custom one, and stores the choice under the
 * "Themes" registry key. The constructor reads the stored "livebackground" value, fills the combo
 * box and records which theme path each combo index stands for. The OK button and the caption
 * bar's button both reach DoSave, which writes the registry and sets DialogResult to close the
 * form. Import copies the chosen file into the theme folder and then goes through the same
 * DoSave(string).
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class SelectTheme : System.Windows.Forms.Form, IWolfDialog, IActionDialog
	{
		private WolfActionProcessor _actionprocessor;
        private WolfCaptionBar _wolfcaptionbar;
		private System.ComponentModel.IContainer components;
        private Panel panelWolfDialog;
        private Button buttonOK;
        private Label labelInstructs;
        private Label label1;
        private ComboBox comboBox1;
        private LinkLabel linkLabelImport;
        /// <summary>
        /// The registry value as read at construction; DoSave compares the saved path against it to
        /// decide whether to offer a restart.
        /// </summary>
        string _original = "";
        string _selected = "";
        ThemeManager _thememanager = new ThemeManager();

        /// <summary>
        /// Maps a combo index (boxed int) to a theme path. Index 0 maps to an empty path for the
        /// plain entry, and DoSave looks up SelectedIndex here.
        /// </summary>
        Hashtable _lookup = new Hashtable();
        
        public WolfActionProcessor WolfActionProcessor { set { _actionprocessor = value; } }

        public SelectTheme(WolfActionProcessor ap)
        {
            _actionprocessor = ap;
            // InitializeComponent must run before SetupWolfDialog, which sizes and positions the
            // controls it creates.
            InitializeComponent();
            SetupWolfDialog();

            WolfRegistry wreg = new WolfRegistry("Themes");
            // A missing value defaults to empty, so no theme matches and index 0 stays selected.
            _selected = (string)wreg.GetRegistryItem("livebackground", "");
            _original = _selected;

            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;

            int idxSelected = 0;
            int idx = comboBox1.Items.Add("Plain Vanilla Wrapper");
            _lookup.Add(idx, "");

            foreach (string path in _thememanager.AvailableThemePaths())
            {
                string friendly = ThemeManager.FriendlyThemeName(path);
                // Paths with an empty friendly name get no combo entry and no lookup key.
                if (friendly.Length > 0)
                {
                    idx = comboBox1.Items.Add(friendly);
                    _lookup.Add(idx, path);
                    // Case-insensitive substring match of the stored value within the path; if
                    // several paths match, the last one wins. For example, a stored "dark.bmp"
                    // matches a path ending in "CUSTOM_C3C3C3_dark.bmp".
                    if (!string.IsNullOrEmpty(_selected) && path.ToLower().IndexOf(_selected.ToLower()) >= 0)
                        idxSelected = idx;
                }
            }
            // A count of 1 means only the plain entry exists. The combo is then disabled and no
            // SelectedIndex is set.
            if (comboBox1.Items.Count == 1)
            {
                comboBox1.Enabled = false;
                labelInstructs.Text = "Wallpaper is not available in this installation of WolfSense.";
            }
            else
            {
                comboBox1.SelectedIndex = idxSelected;
                labelInstructs.Text = "Changing wallpaper will require a restart of the software.";
            }
        }

        public void SetupWolfDialog()
        {
            WolfFormStyles.SetStyle(this);
            WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);
            WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);

            _wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.Ok);
            // The caption bar's Ok button saves through the same DoSave as buttonOK, but without
            // buttonOK_Click's check for a disabled combo.
            _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);
            _wolfcaptionbar.AutoSetControlWidth(comboBox1);
            WolfFormStyles.SetButtonText(buttonOK, WolfFormStyles.ButtonText.Ok, false);

            LayoutGrid layout = new LayoutGrid(this, panelWolfDialog, 10, 3);
            layout.Buttons.AddButton(buttonOK);
            layout.CreateLayoutGrid();

            layout.PositionControl(label1, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);

            layout.PositionControl(comboBox1, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.AutoScale);

            layout.PositionControl(labelInstructs, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Triple, LayoutGrid.FontSizeMode.AutoScale);

            layout.PositionControl(linkLabelImport, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Double, LayoutGrid.FontSizeMode.AutoScale, LayoutGrid.VertCenterMode.Leave, LayoutGrid.HorizCenterMode.Center, 0);



        }

        private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
        {
            DoSave();
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // With no themes to choose from, the dialog closes with OK and writes nothing to the
            // registry.
            if(!comboBox1.Enabled)
            {
                DialogResult = DialogResult.OK;
                return;
            }
            DoSave();
        }

        /// <summary>
        /// When nothing is selected or the index has no lookup entry, DialogResult is not set, so
        /// the dialog stays open.
        /// </summary>
        private void DoSave()
        {
            int idx = comboBox1.SelectedIndex;
            if (idx < 0)
                return;

            string selected = (string)this._lookup[idx];
            if (selected == null)
                return;

            DoSave(selected);
        }
        /// <summary>
        /// Writes "livebackground" and an "alignment" of 1 on every save, even if the path is
        /// unchanged.
        /// </summary>
        private void DoSave(string selected)
        {

            WolfRegistry wreg = new WolfRegistry("Themes");
            wreg.WriteRegistryItem("livebackground", selected);
            wreg.WriteRegistryItem("alignment", 1);

            // The restart question appears only when the saved path differs from the one read at
            // startup. Answering Yes flushes the user registry keys and returns Yes; every other
            // path returns OK.
            if ((selected.CompareTo(_original) != 0) &&
                (DialogResult.Yes == WolfMessageBox.DisplayMessage(this,
                 "Wallpaper change will take effect next time the software is restarted. " +
                 "Would you like to restart the software?",
                 "Set Language", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo)))
            {
                FlushRegistry.FlushUserRegistryKeys();
                DialogResult = DialogResult.Yes;
            }
            else
                DialogResult = DialogResult.OK;
        }

        private void linkLabelImport_Click(object sender, System.EventArgs e)
        {
            try
            {
                string spec = "";
                // Only these three screen types get instructions. For any other type, spec stays
                // empty.
                if (WolfSensePlatform.ScreenType == WolfSensePlatform.ScreenResolution.L_800x640)
                    spec = "The wallpaper screen must be saved as a 24-bit Windows Bitmap, your image will be stretched to match the window size of WolfSense, " +
                        "so if the aspect ratio appears incorrect, you should adjust the sizes. " +
                        "You can use an editor such as PhotoShop or the built-in PAINT application in Windows XP/7 to create the bitmap format.";
                
                if(WolfSensePlatform.ScreenType == WolfSensePlatform.ScreenResolution.S_240x225)
                    spec = "The wallpaper screen must be saved as a 24-bit Windows Bitmap, size 240 pixels wide x 225 pixels high. " +
                        "You can use an editor such as PhotoShop or the built-in PAINT application in Windows XP/7/8 to create the bitmap format.";

                if (WolfSensePlatform.ScreenType == WolfSensePlatform.ScreenResolution.L_320x385)
                    spec = "The wallpaper screen must be saved as a 24-bit Windows Bitmap, size 320 pixels wide x 385 pixels high. " +
                        "You can use an editor such as PhotoShop or the built-in PAINT application in Windows XP/7/8 to create the bitmap format.";


                // Cancel aborts the import before any file is chosen or copied.
                if (DialogResult.Cancel == WolfMessageBox.DisplayMessage(this, spec, "Import Wallpaper",
                    WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.CancelOK))
                    return;

                string[] drives = DirectoryRelated.GetRemovableMedia(true);

                OpenFileDialog odialog = new OpenFileDialog();
                WolfPaths paths = new WolfPaths();
                
                odialog.Filter = "Bitmap (*.bmp)|*.bmp";
                odialog.FilterIndex = 0;
                // Browsing starts on the first removable drive if one is found, otherwise in My
                // Documents.
                if (drives != null && drives.Length > 0)
                    odialog.InitialDirectory = drives[0];
                else
                    odialog.InitialDirectory = paths.MyDocsFolder;


                if (odialog.ShowDialog() != DialogResult.OK)
                    return;

                // The destination name is built from the theme folder plus "CUSTOM_", a color code
                // and the tone. For example, Gray and Dark give "CUSTOM_C3C3C3_dark.bmp". A choice
                // outside the listed indices adds no part.
                string dest = paths.ThemeFolder.Replace('\\', Path.DirectorySeparatorChar) + "CUSTOM_";

                string[] sa = new string[2] { "Light", "Dark" };
                int res = WolfMessageBox.DisplayGenericCombo(this,
                    "Is your custom wallpaper dark or light? This is used to determine what color fonts to use for readings and warnings.",
                    WolfMessageBox.GenericCaptions.Selection, sa, 0);

                sa = new string[3] { "White", "Gray", "Blue" };
                int res2 = WolfMessageBox.DisplayGenericCombo(this,
                    "What color would you like for the Menu and Message area that appears below your wallpaper?",
                    WolfMessageBox.GenericCaptions.Selection, sa, 0);

                if (res2 == 0)
                    dest += "FFFFFF_";
                if (res2 == 1)
                    dest += "C3C3C3_";
                if (res2 == 2)
                    dest += "004A82_";

                if (res == 0)
                    dest += "light.bmp";
                if (res == 1)
                    dest += "dark.bmp";

                // Any existing file is set to Normal attributes before deletion so a read-only
                // copy can still be removed. Copy then overwrites.
                FileInfo FI = new FileInfo(dest);
                if (FI.Exists)
                {
                    FI.Attributes = FileAttributes.Normal;
                    FI.Delete();
                }

                File.Copy(odialog.FileName, dest, true);
                // The imported path is saved directly. It is not added to the combo or to _lookup.
                DoSave(dest);
            }
            catch (Exception)
            {
                WolfMessageBox.DisplayMessage(this, "An error occurred while importing your wallpaper.",
                    "Error", WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
            }
        }

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container is disposed only on an explicit Dispose, not from a
			// finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.panelWolfDialog = new System.Windows.Forms.Panel();
            this.labelInstructs = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.linkLabelImport = new System.Windows.Forms.LinkLabel();
            this.panelWolfDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWolfDialog
            // 
            this.panelWolfDialog.Controls.Add(this.linkLabelImport);
            this.panelWolfDialog.Controls.Add(this.labelInstructs);
            this.panelWolfDialog.Controls.Add(this.label1);
            this.panelWolfDialog.Controls.Add(this.comboBox1);
            this.panelWolfDialog.Controls.Add(this.buttonOK);
            this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
            this.panelWolfDialog.Name = "panelWolfDialog";
            this.panelWolfDialog.Size = new System.Drawing.Size(241, 291);
            // 
            // labelInstructs
            // 
            this.labelInstructs.Location = new System.Drawing.Point(15, 95);
            this.labelInstructs.Name = "labelInstructs";
            this.labelInstructs.Size = new System.Drawing.Size(216, 117);
            this.labelInstructs.Text = "label2";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(15, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(199, 20);
            this.label1.Text = "Select Wallpaper:";
            // 
            // comboBox1
            // 
            this.comboBox1.Location = new System.Drawing.Point(15, 41);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(216, 23);
            this.comboBox1.TabIndex = 12;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(159, 250);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(72, 38);
            this.buttonOK.TabIndex = 11;
            this.buttonOK.Text = "button1";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // linkLabelImport
            // 
            this.linkLabelImport.Location = new System.Drawing.Point(15, 253);
            this.linkLabelImport.Name = "linkLabelImport";
            this.linkLabelImport.Size = new System.Drawing.Size(138, 20);
            this.linkLabelImport.TabIndex = 13;
            this.linkLabelImport.Text = "Import Wallpaper";
            this.linkLabelImport.Click += new System.EventHandler(this.linkLabelImport_Click);
            // 
            // SelectTheme
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(248, 298);
            this.ControlBox = false;
            this.Controls.Add(this.panelWolfDialog);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectTheme";
            this.Text = "Wallpaper";
            this.panelWolfDialog.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

	}

}
