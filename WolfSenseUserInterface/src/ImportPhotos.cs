/*
 * Lets the user pick a photo or video, either from a scan of external media or from a locally
 * browsed file, and copy it into the location file's storage through the notes object. Scanning,
 * showing an item and attaching each work the same way: a click sets a status text and disables
 * controls, then a one-shot timer's tick does the slow work, which gives the message loop a chance
 * to repaint first. The found items (_pictures) and the current index (_picturepos) are shared by
 * Init, DoDisplayPicture and the Back/Next handlers. _selectedpic carries the chosen path to
 * timerAttach_Tick, and _mode decides which branch each step takes.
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
	/// <summary>
	/// shows a dialog that allows the user to decide if they want to attach
	/// photos automatically from the camera
	/// </summary>
	public class ImportPhotos : System.Windows.Forms.Form, IWolfDialog
	{
		#region Local Fields

		private System.Windows.Forms.Panel panelWolfDialog;
		private com.PrineRex.Utilities.WolfErrorLog _errorlog = null;
		private com.PrineRex.Utilities.Notes _notes = null;
		/// <summary>
		/// Assigned only in the constructor, and only when videomode is true; otherwise it keeps
		/// the field's default enum value.
		/// </summary>
		private com.PrineRex.Utilities.ExternalPhotoVideoManager.ImageMode _mode;
		private WolfCaptionBar _wolfcaptionbar;
		private System.Windows.Forms.Button buttonAttach;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label labelInfo;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.Button buttonBack;

		#endregion

		public WolfErrorLog ErrorLog
		{
			set
			{
				_errorlog = value;
			}
		}

		/// <summary>
		/// Holds WolfPictureInfo entries: Init replaces it with the scan result, and the
		/// manual-open path clears it and adds one entry.
		/// </summary>
		private System.Collections.ArrayList _pictures = new System.Collections.ArrayList();
		/// <summary>
		/// Starts at -1 before anything is shown; Back/Next may move it one step out of range, and
		/// DoDisplayPicture clamps it back into 0..Count-1.
		/// </summary>
		private int _picturepos = -1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelVideoInfo;
		/// <summary>
		/// Path that timerAttach_Tick copies; DoDisplayPicture or the video manual-open branch sets
		/// it, and a failed display empties it.
		/// </summary>
		private string _selectedpic = "";
		/// <summary>
		/// Returns true if dest ends up as a copy of src: first a block-wise stream copy, then
		/// File.Copy with overwrite if that throws, and false only when both fail.
		/// </summary>
		private bool BinaryCopy(string src, string dest)
		{
			try
			{
				FileStream frstrm = new FileStream(src, FileMode.Open, FileAccess.Read);
				BinaryReader readbin = new BinaryReader(frstrm);
				// Clearing attributes lets a read-only dest be deleted; if dest does not exist,
				// setting attributes throws and the empty catch just skips the delete.
				try
				{
					System.IO.FileInfo fi = new System.IO.FileInfo(dest);
					fi.Attributes = System.IO.FileAttributes.Normal;
					if (fi.Exists)
					{
						fi.Delete();
					}
				}
				catch
				{
				}

				FileStream fwsrm = new FileStream(dest, FileMode.Create, FileAccess.Write);
				BinaryWriter writebin = new BinaryWriter(fwsrm);
				// Whole 4096-byte blocks come first, then the leftover bytes one at a time: a
				// 10000-byte file gives 2 blocks (8192 bytes), then 1808 single bytes.
				long loopss = frstrm.Length/4096;

				for(long i = 0 ; i < loopss ; i++)
				{
					byte[] bytes = readbin.ReadBytes(4096);
					writebin.Write(bytes);
				}

				long remainder = frstrm.Length%4096;
				for(long i = 0 ; i < remainder ; i++)
				{
					byte badbyte = readbin.ReadByte();
					writebin.Write(badbyte);
				}

				writebin.Close();
				fwsrm.Close();

				readbin.Close();
				frstrm.Close();
				return true;
			}
			catch
			{
				try
				{
					System.IO.File.Copy(src, dest, true);
					return true;
				}
				catch{}
			}

			return false;
		}

		private System.Windows.Forms.Timer timerInit;
		private System.Windows.Forms.LinkLabel linkLabelManual;
		private System.Windows.Forms.Timer timerShowPicture;
		/// <summary>
		/// Box size that thumbnails are scaled into; it stays empty until SetupWolfDialog captures
		/// pictureBox1's laid-out size.
		/// </summary>
		private System.Drawing.Size _thumbnailworkingspace = System.Drawing.Size.Empty;

		/// <summary>
		/// Video mode hides the picture box and shows labelVideoInfo in the same spot. Back/Next
		/// stay hidden and Attach disabled until a scan or local file yields something. The
		/// designer's 4000 ms scan delay is lowered to 500 ms.
		/// </summary>
		public ImportPhotos(com.PrineRex.Utilities.Notes notes, bool videomode)
		{
			InitializeComponent();

			if(videomode)
			{
				_mode = com.PrineRex.Utilities.ExternalPhotoVideoManager.ImageMode.VIDEO;
				this.Text = "Import Video";

				labelVideoInfo.Text = "";
				labelVideoInfo.Visible = true;
				this.pictureBox1.Visible = false;

				this.labelInfo.Text = "Click SCAN to detect Videos on External Camera or Media or click Open Local File to browse for Videos.";
			}
			else
			{
				labelVideoInfo.Visible = false;
				this.pictureBox1.Visible = true;
				this.labelInfo.Text = "Click SCAN to detect Photos on External Camera or Media or click Open Local File to browse for Photos.";
			}

			_notes = notes;
			SetupWolfDialog();

			buttonBack.Visible = false;
			buttonNext.Visible = false;
			timerInit.Interval = 500;

			this.buttonAttach.Enabled = false;
		}

		/// <summary>
		/// Runs from timerInit's tick. A null or empty scan result becomes an empty list so later
		/// Count checks stay valid; otherwise navigation is shown, SCAN is hidden and the item at
		/// the clamped index is displayed.
		/// </summary>
		private void Init()
		{
			timerInit.Enabled = false;
			_pictures = ExternalPhotoVideoManager.GetCameraCardImageFiles(_mode);

			if(_pictures == null || _pictures.Count == 0)
			{
				_pictures = new ArrayList();
				this.pictureBox1.Visible = false;
				this.buttonBack.Visible = false;
				this.buttonNext.Visible = false;
				this.labelInfo.Text = "Nothing was found on external media. Please make sure your external media is connected.";
			}
			else
			{
				buttonBack.Visible = true;
				buttonNext.Visible = true;
				this.buttonScan.Visible = false;
				DisplayPicture();
			}
		}

		/// <summary>
		/// Only shows a wait message and locks every control; the 100 ms timer's tick calls
		/// DoDisplayPicture, which unlocks them again.
		/// </summary>
		private void DisplayPicture()
		{
			labelInfo.Text = "Please wait....";
			buttonAttach.Enabled = false;
			buttonBack.Enabled = false;
			buttonNext.Enabled = false;
			buttonClose.Enabled = false;
			linkLabelManual.Enabled = false;
			timerShowPicture.Interval = 100;
			timerShowPicture.Enabled = true;
		}

		private void timerShowPicture_Tick(object sender, System.EventArgs e)
		{
			timerShowPicture.Enabled = false;
			DoDisplayPicture();
		}

		private void DoDisplayPicture()
		{
			try
			{
				// Clamping example with 3 items: -1 becomes 0 and 3 becomes 2; with an empty list
				// the index ends at -1, the lookup throws and the catch branch reports it.
				if(_picturepos < 0)
				{
					_picturepos = 0;
				}

				if(_picturepos >= _pictures.Count)
				{
					_picturepos = _pictures.Count - 1;
				}

				ExternalPhotoVideoManager.WolfPictureInfo info = 
					(ExternalPhotoVideoManager.WolfPictureInfo)_pictures[_picturepos];

				// A photo is scaled to the working space, and the box is resized to the thumbnail
				// and recentred so it stays centred whatever the image's aspect.
				if(_mode == ExternalPhotoVideoManager.ImageMode.PHOTO)
				{
					_selectedpic = info.path;
					Image img = ImageRelated.SmartThumbnail(info.path, 
						this._thumbnailworkingspace.Width, 
						this._thumbnailworkingspace.Height,
						this._errorlog);
					this.pictureBox1.Size = new System.Drawing.Size(img.Width, img.Height);
					this._wolfcaptionbar.CenterControl(pictureBox1);
					this.pictureBox1.Image = img;
					this.pictureBox1.Enabled = true;
					this.pictureBox1.Visible = true;
					
					this.buttonAttach.Enabled = true;
					int curimg = _picturepos+1;

					labelInfo.Text = "Displaying image " + curimg + " of " + _pictures.Count + " image(s) found. Click ATTACH to associate this picture with the location file.";

					if(img == null)
					{
						labelInfo.Text = "Unable to display image " + curimg + " of " + _pictures.Count + " image(s) found.";
					}
				}
				else
				{
					_selectedpic = info.path;
					int curimg = _picturepos+1;
					labelInfo.Text = "Displaying video " + curimg + " of " + _pictures.Count + " video(s) found. Click ATTACH to associate this video with the location file.";

					labelVideoInfo.Text = "Video date: " + StringRelated.FormatDateTime(info.date) +
						"\nSize = " + info.sizeinfo + " MB\nPreview not available.";
					this.buttonAttach.Enabled = true;
				}

				buttonClose.Enabled = true;
				buttonBack.Enabled = true;
				buttonNext.Enabled = true;
				this.linkLabelManual.Enabled = true;

				// Back is disabled on the first item and Next on the last; with a single item both
				// are disabled.
				if(_picturepos == 0)
				{
					buttonBack.Enabled = false;
				}

				if(_picturepos >= this._pictures.Count - 1)
				{
					buttonNext.Enabled = false;
				}
			}
			catch(Exception e)
			{
				// Clearing the selection and disabling Attach keeps the failed item from being
				// attached by the button.
				buttonAttach.Enabled = false;
				_selectedpic = "";
				labelInfo.Text = "An error has occurred. " + e.ToString();
			}
		}

		#region IWolfDialog Members

		/// <summary>
		/// Styles and sizes the form, then adds a caption bar whose OK button sets DialogResult.
		/// Controls are laid out on a LayoutGrid, with Close and Attach registered as its buttons.
		/// </summary>
		public void SetupWolfDialog()
		{
			WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);
			WolfFormStyles.SetStyle(this);
			WolfFormStyles.SetWorkingClientSize(this, this.panelWolfDialog, 3);

            _wolfcaptionbar = new WolfCaptionBar(this, this.panelWolfDialog, true, WolfCaptionBar.ButtonType.Ok);
            _wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);

			_wolfcaptionbar.AutoSetControlWidth(this.labelInfo);
			_wolfcaptionbar.CenterControl(this.pictureBox1);

			LayoutGrid _layout = new LayoutGrid(this, panelWolfDialog, 10, 2);
			_layout.Buttons.AddButton(this.buttonClose);
			_layout.Buttons.AddButton(this.buttonAttach);

			_layout.CreateLayoutGrid();

			//now reposition all the controls
			_layout.PositionControl(pictureBox1, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Quintuple, LayoutGrid.FontSizeMode.Normal);
			this._wolfcaptionbar.CenterControl(this.pictureBox1);
			// Captured right after the picture box is placed and centred, so thumbnails fit the
			// final layout rather than the designer size.
			this._thumbnailworkingspace = pictureBox1.Size;
			
			_layout.PositionControl(buttonBack, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);
			_layout.PositionControl(buttonNext, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.One, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);
			_layout.PositionControl(buttonScan, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);
			_layout.PositionControl(labelInfo, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Double, LayoutGrid.FontSizeMode.Normal);
			_layout.PositionControl(linkLabelManual, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);
			// The video label overlays exactly the picture box's rectangle, so in video mode it
			// takes the preview's place.
			this.labelVideoInfo.Location = pictureBox1.Location;
			this.labelVideoInfo.Size = pictureBox1.Size;

			WolfFormStyles.SetButtonText(this.buttonClose,WolfFormStyles.ButtonText.Done,false);
			WolfFormStyles.SetButtonText(this.buttonNext,WolfFormStyles.ButtonText.Next,false);
			WolfFormStyles.SetButtonText(this.buttonBack,WolfFormStyles.ButtonText.Back,false);


		}

		private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
		{
			this.DialogResult = arg.result;
		}
		#endregion

		/// <summary>
		/// Stops all three timers so no pending scan, display or attach tick runs after the dialog
		/// returns OK.
		/// </summary>
		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			timerInit.Enabled = false;
			timerShowPicture.Enabled = false;
			this.timerAttach.Enabled = false;
			this.DialogResult = DialogResult.OK;
		}
		private System.Windows.Forms.Timer timerAttach;
		/// <summary>
		/// The copy is deferred to timerAttach so "Attaching..." shows first; Attach stays disabled
		/// until another item is displayed.
		/// </summary>
		private void buttonAttach_Click(object sender, System.EventArgs e)
		{
			this.buttonAttach.Enabled = false;
			this.timerAttach.Enabled = true;
			labelInfo.Text = "Attaching...";
		}

		/// <summary>
		/// Back; the index is not range-checked here because DoDisplayPicture clamps it.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			_picturepos--;
			DisplayPicture();
		}

		/// <summary>
		/// Next; as with Back, DoDisplayPicture clamps the index.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			_picturepos++;
			DisplayPicture();
		}

		private void timerInit_Tick(object sender, System.EventArgs e)
		{
			timerInit.Enabled = false;
			this.Init();
		}

		/// <summary>
		/// Stops every timer whatever the close path, caption bar included.
		/// </summary>
		private void ImportPhotos_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.timerInit.Enabled = false;
			this.timerAttach.Enabled = false;
			this.timerShowPicture.Enabled = false;
		}

		/// <summary>
		/// Cancels a pending scan, then browses with a filter for the current mode. A chosen photo
		/// replaces the list and is displayed for the user to ATTACH. A chosen video becomes the
		/// selection directly, and timerAttach starts without the ATTACH button.
		/// </summary>
		private void linkLabelManual_Click(object sender, System.EventArgs e)
		{
			timerInit.Enabled = false;
			//Get image manually
			System.Windows.Forms.OpenFileDialog openFileDialog1 = new OpenFileDialog();
			com.PrineRex.Utilities.WolfPaths wp = new WolfPaths();

			if(_mode == ExternalPhotoVideoManager.ImageMode.PHOTO)
			{
				openFileDialog1.Filter = "JPEG (*.jpg)|*.jpg";
			}
			else
			{
				openFileDialog1.Filter = "Video|*.wmv;*.mov;*.avi";
			}

			openFileDialog1.FilterIndex = 0;
			openFileDialog1.InitialDirectory = wp.MyDocsFolder;

			if(openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				string path = openFileDialog1.FileName;
				
				if(_mode == ExternalPhotoVideoManager.ImageMode.PHOTO)
				{
					string p = _notes.GetNextPhotoPath("jpg");

					try
					{
						_pictures.Clear();
						ExternalPhotoVideoManager.WolfPictureInfo info = new ExternalPhotoVideoManager.WolfPictureInfo();
						info.path = path;
						info.date = System.DateTime.Now;
						_pictures.Add(info);
						this.DisplayPicture();
						labelInfo.Text = "Press ATTACH to link this picture.";
					}
					catch
					{
						labelInfo.Text = "An error has occured.";
					}
				}
				else
				{
					try
					{
						_pictures.Clear();
						ExternalPhotoVideoManager.WolfPictureInfo info = new ExternalPhotoVideoManager.WolfPictureInfo();
						info.path = path;
						info.date = System.DateTime.Now;
						_selectedpic = info.path;
						this.labelVideoInfo.Text = "Video preview not available.";
						_pictures.Add(info);
						this.labelInfo.Text = "";
						this.timerAttach.Enabled = true;
					}
					catch
					{
						this.labelInfo.Text = "An error has occured.";
					}
				}

			}
			else
			{
				return;
			}

		}

		/// <summary>
		/// Photos are always copied to the next "jpg" photo path; videos keep the source file's
		/// extension when the next video path is requested. Exceptions thrown here are caught
		/// without changing the label.
		/// </summary>
		private void timerAttach_Tick(object sender, System.EventArgs e)
		{
			timerAttach.Enabled = false;
			try
			{
				if(_mode == ExternalPhotoVideoManager.ImageMode.PHOTO)
				{
					string pp = _notes.GetNextPhotoPath("jpg");
					if(this.BinaryCopy(this._selectedpic, pp))
					{
						this.labelInfo.Text = "File attached.";
					}
					else
					{
						this.labelInfo.Text = "Error!";
					}
				}
				else
				{
					string ext = DirectoryRelated.GetExt(_selectedpic);
					string pv = _notes.GetNextVideoPath(ext);
					if(this.BinaryCopy(this._selectedpic, pv))
					{
						this.labelInfo.Text = "File attached.";
					}
					else
					{
						this.labelInfo.Text = "Error!";
					}
				}
			}
			catch
			{
			}
		}

		private System.Windows.Forms.Button buttonScan;

		/// <summary>
		/// Only starts timerInit; Init runs on its tick, 500 ms later given the constructor's
		/// interval.
		/// </summary>
		private void buttonScan_Click(object sender, System.EventArgs e)
		{
			labelInfo.Text = "Scanning...";
			timerInit.Enabled = true;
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
		/// Designer setup. SetupWolfDialog later repositions most controls, and the constructor
		/// overrides timerInit's 4000 ms interval.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.labelVideoInfo = new System.Windows.Forms.Label();
			this.linkLabelManual = new System.Windows.Forms.LinkLabel();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonBack = new System.Windows.Forms.Button();
			this.labelInfo = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonAttach = new System.Windows.Forms.Button();
			this.timerInit = new System.Windows.Forms.Timer();
			this.timerShowPicture = new System.Windows.Forms.Timer();
			this.timerAttach = new System.Windows.Forms.Timer();
			this.buttonScan = new System.Windows.Forms.Button();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelWolfDialog
			// 
			this.panelWolfDialog.Controls.Add(this.buttonScan);
			this.panelWolfDialog.Controls.Add(this.labelVideoInfo);
			this.panelWolfDialog.Controls.Add(this.linkLabelManual);
			this.panelWolfDialog.Controls.Add(this.buttonNext);
			this.panelWolfDialog.Controls.Add(this.buttonBack);
			this.panelWolfDialog.Controls.Add(this.labelInfo);
			this.panelWolfDialog.Controls.Add(this.pictureBox1);
			this.panelWolfDialog.Controls.Add(this.buttonClose);
			this.panelWolfDialog.Controls.Add(this.buttonAttach);
			this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(241, 291);
			// 
			// labelVideoInfo
			// 
			this.labelVideoInfo.Location = new System.Drawing.Point(26, 21);
			this.labelVideoInfo.Name = "labelVideoInfo";
			this.labelVideoInfo.Size = new System.Drawing.Size(175, 112);
			this.labelVideoInfo.Text = "labelInfo";
			// 
			// linkLabelManual
			// 
			this.linkLabelManual.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.linkLabelManual.Location = new System.Drawing.Point(10, 249);
			this.linkLabelManual.Name = "linkLabelManual";
			this.linkLabelManual.Size = new System.Drawing.Size(83, 18);
			this.linkLabelManual.TabIndex = 16;
			this.linkLabelManual.Text = "Open Local File";
			this.linkLabelManual.Click += new System.EventHandler(this.linkLabelManual_Click);
			// 
			// buttonNext
			// 
			this.buttonNext.Location = new System.Drawing.Point(143, 164);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(80, 22);
			this.buttonNext.TabIndex = 13;
			this.buttonNext.Text = "Next >>";
			this.buttonNext.Click += new System.EventHandler(this.button2_Click);
			// 
			// buttonBack
			// 
			this.buttonBack.Location = new System.Drawing.Point(13, 164);
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.Size = new System.Drawing.Size(80, 22);
			this.buttonBack.TabIndex = 12;
			this.buttonBack.Text = "<< Back";
			this.buttonBack.Click += new System.EventHandler(this.button1_Click);
			// 
			// labelInfo
			// 
			this.labelInfo.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.labelInfo.Location = new System.Drawing.Point(13, 193);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(214, 39);
			this.labelInfo.Text = "label1";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(9, 7);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(214, 150);
			// 
			// buttonClose
			// 
			this.buttonClose.Location = new System.Drawing.Point(100, 237);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(66, 42);
			this.buttonClose.TabIndex = 11;
			this.buttonClose.Text = "Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// buttonAttach
			// 
			this.buttonAttach.Location = new System.Drawing.Point(172, 237);
			this.buttonAttach.Name = "buttonAttach";
			this.buttonAttach.Size = new System.Drawing.Size(66, 42);
			this.buttonAttach.TabIndex = 1;
			this.buttonAttach.Text = "Attach";
			this.buttonAttach.Click += new System.EventHandler(this.buttonAttach_Click);
			// 
			// timerInit
			// 
			this.timerInit.Interval = 4000;
			this.timerInit.Tick += new System.EventHandler(this.timerInit_Tick);
			// 
			// timerShowPicture
			// 
			this.timerShowPicture.Tick += new System.EventHandler(this.timerShowPicture_Tick);
			// 
			// timerAttach
			// 
			this.timerAttach.Tick += new System.EventHandler(this.timerAttach_Tick);
			// 
			// buttonScan
			// 
			this.buttonScan.Location = new System.Drawing.Point(13, 164);
			this.buttonScan.Name = "buttonScan";
			this.buttonScan.Size = new System.Drawing.Size(210, 23);
			this.buttonScan.TabIndex = 19;
			this.buttonScan.Text = "Scan External Media";
			this.buttonScan.Click += new System.EventHandler(this.buttonScan_Click);
			// 
			// ImportPhotos
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(248, 298);
			this.ControlBox = false;
			this.Controls.Add(this.panelWolfDialog);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ImportPhotos";
			this.Text = "Import Photos";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ImportPhotos_Closing);
			this.panelWolfDialog.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
