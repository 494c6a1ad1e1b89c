/*
 * Shows a live camera preview in a Windows Forms window and either saves JPEG photos or records
 * WMV video, depending on the mode passed to the constructor. The constructor lists the capture
 * devices, selects one and starts the preview. SetupVideo is rerun before every Start: it chooses
 * a format, codec and WMV profile and applies fixed capture settings. Each photo or recording sets
 * _captionfilename, which enables the caption button, and captions are read and written through
 * Notes. The device name, window bounds and maximized state are kept in the registry; the layout
 * is restored once by a timer shortly after startup.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;

using VisioForge.Types;

using VisioForge.Controls.WinForms;

using com.PrineRex.Utilities;
using com.PrineRex.WolfSenseUserInterface;


namespace com.PrineRex.WolfCameraPC
{
	public class CameraForm : System.Windows.Forms.Form
	{
		private IContainer components;
		private VisioForge.Controls.WinForms.VideoCapture videoCapture1;
		private Button btnStart;
		private Button btnStop;
		private ComboBox cbVideoInputDevice;
		private Button btnCamera;
		private Label lblInfo;

		/// <summary>
		/// Registry store named "WOLFCAMERA" for the DEVICE, XPOS, YPOS, XSIZE, YSIZE and STATE
		/// values that this form reads and writes.
		/// </summary>
		private WolfRegistry _registy = new com.PrineRex.Utilities.WolfRegistry("WOLFCAMERA");

		/// <summary>
		/// These choices persist between SetupVideo calls. Nothing resets _bestformat, so the first
		/// match is kept even after a device change, while the codec and profile can be replaced by
		/// later scans.
		/// </summary>
		private string _bestformat = "";
		private string _bestcodec = "";
		private string _bestprofile = "";

		private Notes _notes;
        private WolfErrorLog _errorlog;

		/// <summary>
		/// Thumbnail path for the recording being made. It is set in btnStart_Click from the video
		/// path.
		/// </summary>
		private string _videothumbfile = "";
		private ImageList imageList1;
		private System.Windows.Forms.Timer timerReformat;
		private Button buttonCaption;

		/// <summary>
		/// Path of the last photo or video taken. A non-empty value is what enables captioning.
		/// </summary>
		private string _captionfilename = "";
		/// <summary>
		/// True gives the record and stop buttons and video captions; false gives the camera button
		/// and photo captions.
		/// </summary>
		private bool _videomode;
		private Panel panelControls;

		/// <summary>
		/// Any exception during startup is logged at Emergency level and swallowed, so the form
		/// still opens, possibly without a preview or without the layout timer.
		/// </summary>
		public CameraForm(string locname, bool videomode)
		{
			try
			{
				_videomode = videomode;

				string logfile = DirectoryRelated.MakeTempFile("WolfCamera.txt");
				_errorlog = new WolfErrorLog(WolfErrorLog.LogMessageLevel.Verbose, logfile, "WolfCamera");
				_errorlog.CleanUp();

				_errorlog.Log(WolfErrorLog.ErrorMessageLevel.Testing, "Start WolfCamera 1.02");

				InitializeComponent();

				this.panelControls.BackColor = System.Drawing.Color.Lavender;

				this.Text = "WolfCamera";
				this.lblInfo.Text = "1.02";

				// Photo mode shows only the camera button. Video mode shows Start, and Stop
				// appears once recording begins.
				this.btnCamera.Visible = !_videomode;
				this.btnStart.Visible = _videomode;
				this.btnStop.Visible = false;

				_notes = new Notes(locname);

				lblInfo.Text = "";


				// _captionfilename is still empty at this point, so the caption button starts
				// disabled.
				ShowCapButton();
 
				// select video device
				string dev = (string)_registy.GetRegistryItem("DEVICE", "");
				// Combo index of the stored device, or -1 if it is not in the list.
				int found = -1;

				foreach (string device in this.videoCapture1.Video_CaptureDevices)
				{
				   // Device names starting with "visio", in any case, are left out of the list.
				   if(!device.ToLower().StartsWith("visio"))
					{
						_errorlog.Log(WolfErrorLog.ErrorMessageLevel.Testing, "DEVICE = " + device);
						int i = this.cbVideoInputDevice.Items.Add(device);
						if(device.CompareTo(dev) == 0)
						{
							found = i;
						}
					}
				}

				// The stored device is selected if it is still attached; otherwise the first
				// device is used, and with no devices nothing is selected.
				if(found >= 0)
				{
					// Changing SelectedIndex raises SelectedIndexChanged, which already runs
					// SetupVideo, stores DEVICE and starts the preview before the constructor does
					// so again below.
					this.cbVideoInputDevice.SelectedIndex = found;
				}
				else 
				{
					if (cbVideoInputDevice.Items.Count > 0)
					{
						this.cbVideoInputDevice.SelectedIndex = 0;
					}
				}


				// Preview starts only when setup succeeded, which needs a selected device.
				if (SetupVideo() == true)
				{
					this.videoCapture1.Mode = VFVideoCaptureMode.vcmVideoPreview;
					this.videoCapture1.Start();				
				}

				// The timer fires after 200 ms and restores the saved window layout.
				timerReformat.Enabled = true;
			}
			catch(Exception ex)
			{
				_errorlog.Log(WolfErrorLog.ErrorMessageLevel.Emergency, "Failure. ", ex);
			}
		}

		/// <summary>
		/// Switches from preview to recording: it grabs a thumbnail, stops the preview, reruns
		/// setup, writes an empty caption, then starts capturing to the next WMV path. The buttons
		/// already show Stop even if setup fails and capture stays stopped.
		/// </summary>
		private void btnStart_Click(object sender, System.EventArgs e)
		{
			btnStart.Visible = false;
			btnStop.Visible = true;
			lblInfo.Text = "";

			string filename = _notes.GetNextVideoPath("WMV");

			// The thumbnail is grabbed from the running preview before Stop, since the frame can
			// only be taken while video is flowing.
			_videothumbfile = Notes.ThumbnailPathFromVideo(filename);
			// Thumbnails use JPEG quality 60, while photos use 100.
			videoCapture1.Frame_Save(_videothumbfile, VFImageFormat.vfif_JPEG, 60);

			this.videoCapture1.Stop();

			if (!this.SetupVideo())
				return;

			// setup recording
			_captionfilename = filename;
			// An empty caption file is written before recording starts, so the caption button has
			// something to read back even if no caption is entered.
			Notes.WriteVideoCaption(_captionfilename, "", DateTime.Now);

			this.videoCapture1.Output_Filename = filename;

			// If no codec name contained "microsoft", this is still an empty string.
			this.videoCapture1.Video_Codec = _bestcodec;
			this.videoCapture1.Output_Format = VFVideoCaptureOutputFormat.vcofWMV;
			// This name takes effect because SetupVideo switched WMV_Mode to internal profiles.
			this.videoCapture1.WMV_Internal_Profile_Name = _bestprofile;
			this.videoCapture1.Mode = VFVideoCaptureMode.vcmVideoCapture;

			this.videoCapture1.Start();
		}

		/// <summary>
		/// Returns true only when a device name is selected and no step throws. Each call also logs
		/// every format, profile and codec it inspects.
		/// </summary>
		private bool SetupVideo()
		{
			try
			{
				foreach (string format in this.videoCapture1.Video_CaptureDevice_Formats())
				{
					_errorlog.Log(WolfErrorLog.ErrorMessageLevel.Testing, "FORMAT = " + format);
					// Only the first 640 wide 24 bit RGB format is kept; later matches never
					// replace it because _bestformat is no longer empty.
					if(_bestformat.Length  == 0 && format.Contains("24 bit") && format.Contains("RGB") && format.Contains("640"))
					{
						_bestformat = format;
					}
				}

				foreach(string codec in videoCapture1.Video_Codecs)
				{
					// The codec list is only searched until the first name containing "microsoft";
					// if none matches, _bestcodec keeps its earlier value, which starts empty.
					if(codec.ToLower().Contains("microsoft"))
					{
						_bestcodec = codec;
						break;
					}
					// Codecs are logged only up to the match; the matched codec itself is not
					// logged.
					_errorlog.Log(WolfErrorLog.ErrorMessageLevel.Testing, "CODEC = " + codec);
				}
				
				foreach(string profile in videoCapture1.WMV_Internal_Profiles())
				{
					_errorlog.Log(WolfErrorLog.ErrorMessageLevel.Testing, "PROFILE = " + profile);
					// select some default - at the very least the first one
					if(profile.ToLower().Contains("windows media video 9 for local network"))
					{
						if(_bestprofile.Length == 0)
						{
							_bestprofile = profile;
						}
						if(profile.Contains("384 kbps"))
						{
							_bestprofile = profile;
						}
					}
				}






				// DEFAULT SETTINGS
				videoCapture1.SetLicenseKey("XXXX-XXXX-XXXX-XXXX-XXXX-XXXX", "Registered User", "licensing@company.example");

				this.videoCapture1.Video_Renderer_Zoom_Ratio = 0;
				this.videoCapture1.Video_Renderer_Zoom_ShiftX = 0;
				this.videoCapture1.Video_Renderer_Zoom_ShiftY = 0;

				// set the default Audio Output device
				this.videoCapture1.Audio_OutputDevice = "Default DirectSound Device";

				// turn audio off
				this.videoCapture1.Audio_RecordAudio = false;
				// These settings override the designer's audio-on values, so recordings have no
				// sound.
				this.videoCapture1.Audio_PlayAudio = false;

				// set the video input device name
				this.videoCapture1.Video_CaptureDevice = this.cbVideoInputDevice.Text;

				// The device name is assigned first, but an empty selection stops setup here and
				// returns false, so callers skip Start.
				if (this.cbVideoInputDevice.Text.Length == 0)
					return false;

				this.videoCapture1.Video_CaptureDevice_IsAudioSource = false;			

				// specify the video input size
				this.videoCapture1.Video_CaptureDevice_Format = _bestformat;
				// With no matching format an empty name is set and the control is told to pick its
				// own best format instead.
				if(_bestformat.Length == 0)
				{
					this.videoCapture1.Video_CaptureDevice_Format_UseBest = true;
				}

				// force the video input's frame rate
				this.videoCapture1.Video_CaptureDevice_FrameRate = 15;
				this.videoCapture1.Output_Format = VFVideoCaptureOutputFormat.vcofWMV;

				// using WMV - so set that container accordingly
				this.videoCapture1.WMV_Mode = VFWMVMode.vm_Internal_Profile;

				// clear any effects
				this.videoCapture1.Video_Effects_Enabled = false;
				this.videoCapture1.Video_Effects_Clear();

				return true;
			}
			catch
			{
			}
			// Any exception during setup ends up here as false, and callers then leave capture
			// stopped.
			return false;
		}

		/// <summary>
		/// Runs on any selection change, including the programmatic selection in the constructor. A
		/// failed setup leaves the capture stopped.
		/// </summary>
		private void cbVideoInputDevice_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// SelectedIndex is -1 while the list is being cleared or nothing is chosen; there is
			// no device to switch to then.
			if (this.cbVideoInputDevice.SelectedIndex == -1)
				return;

			// stop
			this.videoCapture1.Stop();

			// set the new video input device
			this.videoCapture1.Video_CaptureDevice = this.cbVideoInputDevice.Text;
			// The chosen device name is stored so the next start can select it again by exact
			// string match.
			_registy.WriteRegistryItem("DEVICE", this.cbVideoInputDevice.Text);
	
			// fill the combo box with the available video input formats (sizes)
			this.videoCapture1.Video_CaptureDevice_Formats_Fill();

			if (!this.SetupVideo())
				return;

			this.videoCapture1.Mode = VFVideoCaptureMode.vcmVideoPreview;
			this.videoCapture1.Start(); 
		}

		/// <summary>
		/// Stopping ends the recording file, then the control returns to preview. "Video stored."
		/// is shown even if the following setup fails.
		/// </summary>
		private void btnStop_Click(object sender, System.EventArgs e)
		{
			btnStart.Visible = true;
			btnStop.Visible = false;
			lblInfo.Text = "Video stored.";

			this.videoCapture1.Stop();

			if (!this.SetupVideo())
				return;

			this.videoCapture1.Mode = VFVideoCaptureMode.vcmVideoPreview;
			this.videoCapture1.Start();
			// This is reached only after a successful restart. It enables captioning for the video
			// path set in btnStart_Click.
			ShowCapButton();
		}

		/// <summary>
		/// Only the designer container is disposed here. The capture control is a child control, so
		/// base.Dispose releases it with the form.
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

		/// <summary>
		/// Designer layout. SetupVideo overrides several of these values before each Start,
		/// including the audio, the frame rate and WMV_Mode.
		/// </summary>
		private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CameraForm));
			this.videoCapture1 = new VisioForge.Controls.WinForms.VideoCapture();
			this.btnStart = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.btnStop = new System.Windows.Forms.Button();
			this.cbVideoInputDevice = new System.Windows.Forms.ComboBox();
			this.btnCamera = new System.Windows.Forms.Button();
			this.lblInfo = new System.Windows.Forms.Label();
			this.timerReformat = new System.Windows.Forms.Timer(this.components);
			this.buttonCaption = new System.Windows.Forms.Button();
			this.panelControls = new System.Windows.Forms.Panel();
			this.panelControls.SuspendLayout();
			this.SuspendLayout();
			// 
			// videoCapture1
			// 
			this.videoCapture1.Additional_Audio_CaptureDevice_MixChannels = false;
			this.videoCapture1.AForge_Motion_Detection_DetectorType = VisioForge.Types.AFMotionDetectorType.TwoFramesDifference;
			this.videoCapture1.AForge_Motion_Detection_DifferenceThreshold = 15;
			this.videoCapture1.AForge_Motion_Detection_Enabled = false;
			this.videoCapture1.AForge_Motion_Detection_GridHeight = 16;
			this.videoCapture1.AForge_Motion_Detection_GridWidth = 16;
			this.videoCapture1.AForge_Motion_Detection_HighlightColor = System.Drawing.Color.Red;
			this.videoCapture1.AForge_Motion_Detection_HighlightMotionGrid = true;
			this.videoCapture1.AForge_Motion_Detection_HighlightMotionRegions = true;
			this.videoCapture1.AForge_Motion_Detection_KeepObjectsEdges = false;
			this.videoCapture1.AForge_Motion_Detection_MinObjectsHeight = 10;
			this.videoCapture1.AForge_Motion_Detection_MinObjectsWidth = 10;
			this.videoCapture1.AForge_Motion_Detection_MotionAmountToHighlight = 0.15F;
			this.videoCapture1.AForge_Motion_Detection_ProcessorType = VisioForge.Types.AFMotionProcessorType.MotionAreaHighlighting;
			this.videoCapture1.AForge_Motion_Detection_SuppressNoise = true;
			this.videoCapture1.Audio_CaptureDevice = "";
			this.videoCapture1.Audio_CaptureDevice_CustomLatency = 0;
			this.videoCapture1.Audio_CaptureDevice_Format = "";
			this.videoCapture1.Audio_CaptureDevice_Format_UseBest = true;
			this.videoCapture1.Audio_CaptureDevice_Line = "";
			this.videoCapture1.Audio_Codec_BPS = 16;
			this.videoCapture1.Audio_Codec_Channels = 2;
			this.videoCapture1.Audio_Codec_Name = "";
			this.videoCapture1.Audio_Codec_SampleRate = 44100;
			this.videoCapture1.Audio_Decoder = null;
			this.videoCapture1.Audio_Effects_Enabled = false;
			this.videoCapture1.Audio_Enhancer_Enabled = false;
			this.videoCapture1.Audio_OutputDevice = "Default DirectSound Device";
			this.videoCapture1.Audio_PlayAudio = true;
			this.videoCapture1.Audio_RecordAudio = true;
			this.videoCapture1.Audio_Sample_Grabber_Enabled = false;
			this.videoCapture1.Audio_Use_Compression = true;
			this.videoCapture1.Audio_VUMeter_Enabled = false;
			this.videoCapture1.Audio_VUMeter_Pro_Enabled = false;
			this.videoCapture1.Audio_VUMeter_Pro_Volume = 100;
			this.videoCapture1.BackColor = System.Drawing.Color.Black;
			this.videoCapture1.Barcode_Reader_Enabled = false;
			this.videoCapture1.Barcode_Reader_Type = VisioForge.Types.VFBarcodeType.None;
			this.videoCapture1.BDA_Receiver_Name = null;
			this.videoCapture1.BDA_Source_Name = null;
			this.videoCapture1.BDA_SourceType = VisioForge.Types.VFBDAType.Unknown;
			this.videoCapture1.ChromaKey_Color = VisioForge.Types.VFChromaColor.Green;
			this.videoCapture1.ChromaKey_ContrastHigh = 70;
			this.videoCapture1.ChromaKey_ContrastLow = 110;
			this.videoCapture1.ChromaKey_Enabled = false;
			this.videoCapture1.ChromaKey_ImageFilename = null;
			this.videoCapture1.Custom_Output_Audio_Codec = "";
			this.videoCapture1.Custom_Output_Audio_Codec_Use_Filters_Category = false;
			this.videoCapture1.Custom_Output_Mux_Filter_Is_Encoder = false;
			this.videoCapture1.Custom_Output_Mux_Filter_Name = "";
			this.videoCapture1.Custom_Output_Special_FileWriter_Filter_Name = "";
			this.videoCapture1.Custom_Output_Special_FileWriter_Needed = false;
			this.videoCapture1.Custom_Output_Video_Codec = "";
			this.videoCapture1.Custom_Output_Video_Codec_Use_Filters_Category = false;
			this.videoCapture1.Custom_Source_Audio_Filter_Category = VisioForge.Types.VFFilterCategory.DMO;
			this.videoCapture1.Custom_Source_Audio_Filter_Format = null;
			this.videoCapture1.Custom_Source_Audio_Filter_Name = null;
			this.videoCapture1.Custom_Source_Video_Filter_Category = VisioForge.Types.VFFilterCategory.CaptureSource;
			this.videoCapture1.Custom_Source_Video_Filter_Format = null;
			this.videoCapture1.Custom_Source_Video_Filter_FrameRate = 0;
			this.videoCapture1.Custom_Source_Video_Filter_Name = null;
			this.videoCapture1.Debug_Dir = "";
			this.videoCapture1.Debug_Mode = false;
			this.videoCapture1.Decklink_Input = VisioForge.Types.DecklinkInput.SDI;
			this.videoCapture1.Decklink_Input_Capture_Timecode_Source = VisioForge.Types.DecklinkCaptureTimecodeSource.FromTimecodeTrack;
			this.videoCapture1.Decklink_Input_IREUSA = false;
			this.videoCapture1.Decklink_Input_SMPTE = false;
			this.videoCapture1.Decklink_Output_AnalogOutput = VisioForge.Types.DecklinkAnalogOutput.XLR_Line_Level;
			this.videoCapture1.Decklink_Output_AnalogOutputIREUSA = false;
			this.videoCapture1.Decklink_Output_AnalogOutputSMPTE = false;
			this.videoCapture1.Decklink_Output_BlackToDeckInCapture = VisioForge.Types.DecklinkBlackToDeckInCapture.BlackFollowingCapture;
			this.videoCapture1.Decklink_Output_DualLinkOutputMode = VisioForge.Types.DecklinkDualLinkMode.Auto;
			this.videoCapture1.Decklink_Output_DV_Encoding = false;
			this.videoCapture1.Decklink_Output_Enabled = false;
			this.videoCapture1.Decklink_Output_HDTVPulldownOnOutput = VisioForge.Types.DecklinkHDTVPulldownOnOutput.None;
			this.videoCapture1.Decklink_Output_SingleFieldOutputForSynchronousFrames = VisioForge.Types.DecklinkSingleFieldOutputForSynchronousFrames.Disable;
			this.videoCapture1.Decklink_Output_VideoOutputDownConversionMode = VisioForge.Types.DecklinkVideoOutputDownConversionMode.Disable;
			this.videoCapture1.Decklink_Output_VideoOutputDownConversionModeAnalogUsed = false;
			this.videoCapture1.DirectCapture_Muxer = null;
			this.videoCapture1.Dock = System.Windows.Forms.DockStyle.Top;
			this.videoCapture1.DV_Capture_Audio_Channels = 2;
			this.videoCapture1.DV_Capture_Audio_SampleRate = 44100;
			this.videoCapture1.DV_Capture_Type2 = false;
			this.videoCapture1.DV_Capture_Video_Format = VisioForge.Types.VFDVVideoFormat.Auto;
			this.videoCapture1.DV_Decoder_Video_Resolution = VisioForge.Types.VFDVVideoResolution.Full;
			this.videoCapture1.Encryption_Format = VisioForge.Types.VFEncryptionFormat.None;
			this.videoCapture1.Encryption_LicenseKey = null;
			this.videoCapture1.Encryption_Password = null;
			this.videoCapture1.FaceTracking_ColorMode = VisioForge.Types.AFCamshiftMode.RGB;
			this.videoCapture1.FaceTracking_Enabled = false;
			this.videoCapture1.FaceTracking_Highlight = false;
			this.videoCapture1.FaceTracking_MinimumWindowSize = 25;
			this.videoCapture1.FaceTracking_ScaleFactor = 1.2F;
			this.videoCapture1.FaceTracking_ScalingMode = VisioForge.Types.AFObjectDetectorScalingMode.GreaterToSmaller;
			this.videoCapture1.FaceTracking_SearchMode = VisioForge.Types.AFObjectDetectorSearchMode.Single;
			this.videoCapture1.FFMPEG_DLL_Audio_Bitrate = 192;
			this.videoCapture1.FFMPEG_DLL_Audio_Channels = 2;
			this.videoCapture1.FFMPEG_DLL_Audio_SampleRate = 44100;
			this.videoCapture1.FFMPEG_DLL_OutputFormat = VisioForge.Types.VFFFMPEGDLLOutputFormat.FFVideoWriter;
			this.videoCapture1.FFMPEG_DLL_Video_AspectRatioH = 1;
			this.videoCapture1.FFMPEG_DLL_Video_AspectRatioW = 1;
			this.videoCapture1.FFMPEG_DLL_Video_Bitrate = 2000;
			this.videoCapture1.FFMPEG_DLL_Video_BufferSize = 2000;
			this.videoCapture1.FFMPEG_DLL_Video_Height = 480;
			this.videoCapture1.FFMPEG_DLL_Video_Interlace = false;
			this.videoCapture1.FFMPEG_DLL_Video_MaxBitrate = 4000;
			this.videoCapture1.FFMPEG_DLL_Video_MinBitrate = 1800;
			this.videoCapture1.FFMPEG_DLL_Video_TVSystem = VisioForge.Types.VFFFMPEGDLLTVSystem.FFTVSystemPAL;
			this.videoCapture1.FFMPEG_DLL_Video_Width = 640;
			this.videoCapture1.FFMPEG_EXE_Audio_Bitrate = 192;
			this.videoCapture1.FFMPEG_EXE_Audio_Channels = 2;
			this.videoCapture1.FFMPEG_EXE_Audio_Encoder = VisioForge.Types.VFFFMPEGEXEAudioEncoder.AAC;
			this.videoCapture1.FFMPEG_EXE_Audio_Mode = VisioForge.Types.VFFFMPEGEXEAudioMode.CBR;
			this.videoCapture1.FFMPEG_EXE_Audio_Quality = 0;
			this.videoCapture1.FFMPEG_EXE_Audio_SampleRate = 44100;
			this.videoCapture1.FFMPEG_EXE_Custom_AdditionalAudioArgs = null;
			this.videoCapture1.FFMPEG_EXE_Custom_AdditionalCommonArgs = null;
			this.videoCapture1.FFMPEG_EXE_Custom_AdditionalVideoArgs = null;
			this.videoCapture1.FFMPEG_EXE_Custom_AllFFMPEGArgs = null;
			this.videoCapture1.FFMPEG_EXE_OutputMuxer = VisioForge.Types.VFFFMPEGEXEOutputMuxer.MP4;
			this.videoCapture1.FFMPEG_EXE_ThreadsCount = 0;
			this.videoCapture1.FFMPEG_EXE_Video_AspectRatioH = 0;
			this.videoCapture1.FFMPEG_EXE_Video_AspectRatioW = 0;
			this.videoCapture1.FFMPEG_EXE_Video_BFrames = 0;
			this.videoCapture1.FFMPEG_EXE_Video_Bitrate = 2000;
			this.videoCapture1.FFMPEG_EXE_Video_BufferSize = 2000;
			this.videoCapture1.FFMPEG_EXE_Video_Encoder = VisioForge.Types.VFFFMPEGEXEVideoEncoder.libx264;
			this.videoCapture1.FFMPEG_EXE_Video_GOPSize = 0;
			this.videoCapture1.FFMPEG_EXE_Video_H264_Level = VisioForge.Types.VFFFMPEGEXEH264Level.VFFFMPEGEXEH264Level4_0;
			this.videoCapture1.FFMPEG_EXE_Video_H264_Mode = VisioForge.Types.VFFFMPEGEXEH264Mode.Quality;
			this.videoCapture1.FFMPEG_EXE_Video_H264_Preset = VisioForge.Types.VFFFMPEGEXEH264Preset.Normal;
			this.videoCapture1.FFMPEG_EXE_Video_H264_Profile = VisioForge.Types.VFFFMPEGEXEH264Profile.Main;
			this.videoCapture1.FFMPEG_EXE_Video_H264_Quantizer = 23;
			this.videoCapture1.FFMPEG_EXE_Video_H264_QuickTime_Compatibility = false;
			this.videoCapture1.FFMPEG_EXE_Video_H264_WebFastStart = false;
			this.videoCapture1.FFMPEG_EXE_Video_H264_ZeroTolerance = false;
			this.videoCapture1.FFMPEG_EXE_Video_Height = 480;
			this.videoCapture1.FFMPEG_EXE_Video_Interlace = false;
			this.videoCapture1.FFMPEG_EXE_Video_Letterbox = false;
			this.videoCapture1.FFMPEG_EXE_Video_MaxBitrate = 4000;
			this.videoCapture1.FFMPEG_EXE_Video_MinBitrate = 1800;
			this.videoCapture1.FFMPEG_EXE_Video_Mode = VisioForge.Types.VFFFMPEGEXEVideoMode.CBR;
			this.videoCapture1.FFMPEG_EXE_Video_Quality = 3;
			this.videoCapture1.FFMPEG_EXE_Video_TVSystem = VisioForge.Types.VFFFMPEGEXETVSystem.PAL;
			this.videoCapture1.FFMPEG_EXE_Video_Width = 640;
			this.videoCapture1.FLAC_AdaptiveMidSideCoding = false;
			this.videoCapture1.FLAC_BlockSize = 4608;
			this.videoCapture1.FLAC_ExhaustiveModelSearch = true;
			this.videoCapture1.FLAC_Level = 5;
			this.videoCapture1.FLAC_LPCOrder = 8;
			this.videoCapture1.FLAC_MidSideCoding = false;
			this.videoCapture1.FLAC_RiceMax = 3;
			this.videoCapture1.FLAC_RiceMin = 3;
			this.videoCapture1.Frame_Save_Resize = false;
			this.videoCapture1.Frame_Save_Resize_Height = 0;
			this.videoCapture1.Frame_Save_Resize_Width = 0;
			this.videoCapture1.Frame_Save_ZoomRatio = 0;
			this.videoCapture1.IP_Camera_Audio_Capture = false;
			this.videoCapture1.IP_Camera_Debug_Enabled = false;
			this.videoCapture1.IP_Camera_Debug_Filename = null;
			this.videoCapture1.IP_Camera_Forced_Framerate = 0;
			this.videoCapture1.IP_Camera_Forced_Framerate_InstanceID = '\0';
			this.videoCapture1.IP_Camera_Login = null;
			this.videoCapture1.IP_Camera_Password = null;
			this.videoCapture1.IP_Camera_Type = VisioForge.Types.VFIPSource.None;
			this.videoCapture1.IP_Camera_URL = "";
			this.videoCapture1.LAME_CBR_Bitrate = 192;
			this.videoCapture1.LAME_Channels_Mode = VisioForge.Types.VFLameChannelsMode.Stereo;
			this.videoCapture1.LAME_Copyright = false;
			this.videoCapture1.LAME_CRC_Protected = false;
			this.videoCapture1.LAME_Disable_Short_Blocks = false;
			this.videoCapture1.LAME_Enable_Xing_VBR_Tag = false;
			this.videoCapture1.LAME_Encoding_Quality = 10;
			this.videoCapture1.LAME_Force_Mono = false;
			this.videoCapture1.LAME_Keep_All_Frequencies = false;
			this.videoCapture1.LAME_Mode_Fixed = false;
			this.videoCapture1.LAME_Original = false;
			this.videoCapture1.LAME_Sample_Rate = 44100;
			this.videoCapture1.LAME_Strict_ISO_Compliance = false;
			this.videoCapture1.LAME_Strictly_Enforce_VBR_Min_Bitrate = false;
			this.videoCapture1.LAME_UseInAVI = false;
			this.videoCapture1.LAME_VBR_Max_Bitrate = 192;
			this.videoCapture1.LAME_VBR_Min_Bitrate = 128;
			this.videoCapture1.LAME_VBR_Mode = false;
			this.videoCapture1.LAME_VBR_Quality = 10;
			this.videoCapture1.LAME_Voice_Encoding_Mode = false;
			this.videoCapture1.Location = new System.Drawing.Point(0, 0);
			this.videoCapture1.Mode = VisioForge.Types.VFVideoCaptureMode.vcmVideoCapture;
			this.videoCapture1.MotionDetection_Compare_Blue = false;
			this.videoCapture1.MotionDetection_Compare_Green = false;
			this.videoCapture1.MotionDetection_Compare_Greyscale = true;
			this.videoCapture1.MotionDetection_Compare_Red = false;
			this.videoCapture1.MotionDetection_DropFrames_Enabled = false;
			this.videoCapture1.MotionDetection_DropFrames_Threshold = 5;
			this.videoCapture1.MotionDetection_Enabled = false;
			this.videoCapture1.MotionDetection_FrameInterval = 0;
			this.videoCapture1.MotionDetection_Highlight_Color = VisioForge.Types.VFMotionCHLColor.Red;
			this.videoCapture1.MotionDetection_Highlight_Enabled = false;
			this.videoCapture1.MotionDetection_Highlight_Threshold = 25;
			this.videoCapture1.MotionDetection_Matrix_Height = 8;
			this.videoCapture1.MotionDetection_Matrix_Width = 8;
			this.videoCapture1.MP4_Audio_AAC_Bitrate = 128;
			this.videoCapture1.MP4_Audio_AAC_Object = VisioForge.Types.VFAACObject.ObjectLC;
			this.videoCapture1.MP4_Audio_AAC_Output = VisioForge.Types.VFAACOutput.Auto;
			this.videoCapture1.MP4_Audio_AAC_Version = VisioForge.Types.VFAACVersion.MPEG2;
			this.videoCapture1.MP4_CUDA_Audio_AAC_Bitrate = 0;
			this.videoCapture1.MP4_CUDA_Audio_AAC_Object = VisioForge.Types.VFAACObject.ObjectLC;
			this.videoCapture1.MP4_CUDA_Audio_AAC_Output = VisioForge.Types.VFAACOutput.Auto;
			this.videoCapture1.MP4_CUDA_Audio_AAC_Version = VisioForge.Types.VFAACVersion.MPEG2;
			this.videoCapture1.MP4_CUDA_Video_Bitrate = 2000;
			this.videoCapture1.MP4_CUDA_Video_BitrateAuto = false;
			this.videoCapture1.MP4_CUDA_Video_Deblocking = true;
			this.videoCapture1.MP4_CUDA_Video_Deinterlace = false;
			this.videoCapture1.MP4_CUDA_Video_Encoder = VisioForge.Types.VFCUDAVideoEncoder.H264;
			this.videoCapture1.MP4_CUDA_Video_FieldEncoding = VisioForge.Types.VFCUDAH264FieldEncoding.Frames;
			this.videoCapture1.MP4_CUDA_Video_ForceGPU_ID = -1;
			this.videoCapture1.MP4_CUDA_Video_ForceIDR = false;
			this.videoCapture1.MP4_CUDA_Video_ForceIntra = false;
			this.videoCapture1.MP4_CUDA_Video_GOP = false;
			this.videoCapture1.MP4_CUDA_Video_IDR_Period = 0;
			this.videoCapture1.MP4_CUDA_Video_Level = VisioForge.Types.VFCUDAH264LevelIDC.Auto;
			this.videoCapture1.MP4_CUDA_Video_MBEncoding = VisioForge.Types.VFCUDAH264MBEncoding.CABAC;
			this.videoCapture1.MP4_CUDA_Video_MultiGPU = true;
			this.videoCapture1.MP4_CUDA_Video_P_Period = 0;
			this.videoCapture1.MP4_CUDA_Video_Peak_Bitrate = 6000;
			this.videoCapture1.MP4_CUDA_Video_Profile = VisioForge.Types.VFCUDAH264ProfileIDC.Auto;
			this.videoCapture1.MP4_CUDA_Video_QPLevel_InterB = 28;
			this.videoCapture1.MP4_CUDA_Video_QPLevel_InterP = 28;
			this.videoCapture1.MP4_CUDA_Video_QPLevel_Intra = 28;
			this.videoCapture1.MP4_CUDA_Video_RateControl = VisioForge.Types.VFCUDAH264RateControl.CBR;
			this.videoCapture1.MP4_LegacyCodecs = true;
			this.videoCapture1.MP4_Video_Bitrate = 2000;
			this.videoCapture1.MP4_Video_BitrateAuto = false;
			this.videoCapture1.MP4_Video_Deblocking = false;
			this.videoCapture1.MP4_Video_GOP = false;
			this.videoCapture1.MP4_Video_IDR_Period = 15;
			this.videoCapture1.MP4_Video_Level = VisioForge.Types.VFH264Level.Auto;
			this.videoCapture1.MP4_Video_MaxBitrate = 6000;
			this.videoCapture1.MP4_Video_MBEncoding = VisioForge.Types.VFH264MBEncoding.CAVLC;
			this.videoCapture1.MP4_Video_MinBitrate = 1500;
			this.videoCapture1.MP4_Video_P_Period = 3;
			this.videoCapture1.MP4_Video_PictureType = VisioForge.Types.VFH264PictureType.Auto;
			this.videoCapture1.MP4_Video_Profile = VisioForge.Types.VFH264Profile.Main;
			this.videoCapture1.MP4_Video_RateControl = VisioForge.Types.VFH264RateControl.CBR;
			this.videoCapture1.MP4_Video_Sequential_Timing = VisioForge.Types.VFH264TimeType.Sequential;
			this.videoCapture1.MP4_Video_Target_Usage = VisioForge.Types.VFH264TargetUsage.Auto;
			this.videoCapture1.MP4_Video_VBV_Buffer_Size = 0;
			this.videoCapture1.MPEG_Audio_Decoder = "";
			this.videoCapture1.MPEG_Video_Decoder = "";
			this.videoCapture1.MultiScreen_Enabled = false;
			this.videoCapture1.Name = "videoCapture1";
			this.videoCapture1.Network_Streaming_Audio_Enabled = false;
			this.videoCapture1.Network_Streaming_Enabled = false;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Audio_Bitrate = 192;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Audio_Channels = 2;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Audio_Encoder = VisioForge.Types.VFFFMPEGEXEAudioEncoder.AAC;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Audio_Mode = VisioForge.Types.VFFFMPEGEXEAudioMode.CBR;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Audio_Quality = 0;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Audio_SampleRate = 44100;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Custom_AdditionalAudioArgs = null;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Custom_AdditionalCommonArgs = null;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Custom_AdditionalVideoArgs = null;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Custom_AllFFMPEGArgs = null;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_OutputMuxer = VisioForge.Types.VFFFMPEGEXEOutputMuxer.MP4;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_ThreadsCount = 0;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_UseMainFFMPEGEXEOutputSettings = false;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Video_AspectRatioH = 0;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Video_AspectRatioW = 0;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Video_BFrames = 0;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Video_Bitrate = 2000;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Video_BufferSize = 2000;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Video_Encoder = VisioForge.Types.VFFFMPEGEXEVideoEncoder.libx264;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Video_GOPSize = 0;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Video_H264_Level = VisioForge.Types.VFFFMPEGEXEH264Level.VFFFMPEGEXEH264Level4_0;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Video_H264_Mode = VisioForge.Types.VFFFMPEGEXEH264Mode.Quality;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Video_H264_Preset = VisioForge.Types.VFFFMPEGEXEH264Preset.Normal;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Video_H264_Profile = VisioForge.Types.VFFFMPEGEXEH264Profile.Main;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Video_H264_Quantizer = 23;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Video_H264_QuickTime_Compatibility = false;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Video_H264_WebFastStart = false;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Video_H264_ZeroTolerance = false;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Video_Height = 480;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Video_Interlace = false;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Video_Letterbox = false;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Video_MaxBitrate = 4000;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Video_MinBitrate = 1800;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Video_Mode = VisioForge.Types.VFFFMPEGEXEVideoMode.CBR;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Video_Quality = 3;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Video_TVSystem = VisioForge.Types.VFFFMPEGEXETVSystem.PAL;
			this.videoCapture1.Network_Streaming_FFMPEG_EXE_Video_Width = 640;
			this.videoCapture1.Network_Streaming_Format = VisioForge.Types.VFNetworkStreamingFormat.WMV;
			this.videoCapture1.Network_Streaming_Network_Port = 100;
			this.videoCapture1.Network_Streaming_URL = "";
			this.videoCapture1.Network_Streaming_WMV_Maximum_Clients = 10;
			this.videoCapture1.Network_Streaming_WMV_Profile_FileName = "";
			this.videoCapture1.Network_Streaming_WMV_UseMain_WMV_Settings = false;
			this.videoCapture1.OggVorbis_AvgBitRate = 128;
			this.videoCapture1.OggVorbis_MaxBitRate = 192;
			this.videoCapture1.OggVorbis_MinBitRate = 64;
			this.videoCapture1.OggVorbis_Mode = VisioForge.Types.VFVorbisMode.CBR;
			this.videoCapture1.OggVorbis_Quality = 80;
			this.videoCapture1.OpenCL_Enabled = false;
			this.videoCapture1.Output_Filename = "";
			this.videoCapture1.Output_Format = VisioForge.Types.VFVideoCaptureOutputFormat.None;
			this.videoCapture1.PIP_AddSampleGrabbers = false;
			this.videoCapture1.PIP_Mode = VisioForge.Types.VFPIPMode.GlobalMixer;
			this.videoCapture1.SBE_Encoder_CaptureMode = false;
			this.videoCapture1.SBE_Encoder_Output_Format = VisioForge.Types.VFSBEOutputFormat.SBB;
			this.videoCapture1.SBE_Player_Screen_Height = 0;
			this.videoCapture1.SBE_Player_Screen_Width = 0;
			this.videoCapture1.Screen_Capture_AllowDesktopDuplicationEngine = false;
			this.videoCapture1.Screen_Capture_Bottom = 480;
			this.videoCapture1.Screen_Capture_Display_Index = 0;
			this.videoCapture1.Screen_Capture_FrameRate = 10;
			this.videoCapture1.Screen_Capture_FullScreen = false;
			this.videoCapture1.Screen_Capture_Grab_Mouse_Cursor = true;
			this.videoCapture1.Screen_Capture_Left = 0;
			this.videoCapture1.Screen_Capture_Mode = VisioForge.Types.VFScreenCaptureMode.FullScreen;
			this.videoCapture1.Screen_Capture_Right = 640;
			this.videoCapture1.Screen_Capture_Top = 0;
			this.videoCapture1.SeparateCapture_AutostartCapture = false;
			this.videoCapture1.SeparateCapture_Enabled = false;
			this.videoCapture1.SeparateCapture_FileSizeThreshold = ((long)(0));
			this.videoCapture1.SeparateCapture_Mode = VisioForge.Types.VFSeparateCaptureMode.Manual;
			this.videoCapture1.SeparateCapture_TimeThreshold = ((long)(0));
			this.videoCapture1.Size = new System.Drawing.Size(666, 449);
			this.videoCapture1.Speex_BitRate = 48;
			this.videoCapture1.Speex_BitrateControl = VisioForge.Types.SpeexBitrateControl.Quality;
			this.videoCapture1.Speex_Complexity = 3;
			this.videoCapture1.Speex_MaxBitRate = 96;
			this.videoCapture1.Speex_Mode = VisioForge.Types.SpeexEncodeMode.Narrowband;
			this.videoCapture1.Speex_Quality = 8;
			this.videoCapture1.Speex_UseAGC = false;
			this.videoCapture1.Speex_UseDenoise = false;
			this.videoCapture1.Speex_UseDTX = false;
			this.videoCapture1.Speex_UseVAD = false;
			this.videoCapture1.TabIndex = 1;
			this.videoCapture1.TVTuner_Channel = 0;
			this.videoCapture1.TVTuner_Country = "";
			this.videoCapture1.TVTuner_FM_Tuning_StartFrequency = 80000000;
			this.videoCapture1.TVTuner_FM_Tuning_Step = 160000000;
			this.videoCapture1.TVTuner_FM_Tuning_StopFrequency = 0;
			this.videoCapture1.TVTuner_Frequency = 0;
			this.videoCapture1.TVTuner_InputType = "";
			this.videoCapture1.TVTuner_Mode = "";
			this.videoCapture1.TVTuner_Name = "";
			this.videoCapture1.TVTuner_TVFormat = VisioForge.Types.VFTVTunerVideoFormat.NTSC_M;
			this.videoCapture1.Video_AVI_10_Compatibility = false;
			this.videoCapture1.Video_AVI_Interleaving = VisioForge.Types.VFAVIInterleaving.Fast;
			this.videoCapture1.Video_CaptureDevice = "";
			this.videoCapture1.Video_CaptureDevice_Format = "";
			this.videoCapture1.Video_CaptureDevice_Format_UseBest = true;
			this.videoCapture1.Video_CaptureDevice_FrameRate = 25;
			this.videoCapture1.Video_CaptureDevice_InternalMPEGEncoder_Name = "";
			this.videoCapture1.Video_CaptureDevice_IsAudioSource = false;
			this.videoCapture1.Video_CaptureDevice_Path = null;
			this.videoCapture1.Video_Codec = "";
			this.videoCapture1.Video_Crop_Bottom = 0;
			this.videoCapture1.Video_Crop_Left = 0;
			this.videoCapture1.Video_Crop_Right = 0;
			this.videoCapture1.Video_Crop_Top = 0;
			this.videoCapture1.Video_Decoder = null;
			this.videoCapture1.Video_Effects_Enabled = false;
			this.videoCapture1.Video_Renderer = VisioForge.Types.VFVideoRenderer.VMR9;
			this.videoCapture1.Video_Renderer_BackgroundColor = System.Drawing.Color.Empty;
			this.videoCapture1.Video_Renderer_Deinterlace_Mode = "";
			this.videoCapture1.Video_Renderer_Deinterlace_UseDefault = false;
			this.videoCapture1.Video_Renderer_Flip_Horizontal = false;
			this.videoCapture1.Video_Renderer_Flip_Vertical = false;
			this.videoCapture1.Video_Renderer_RotationAngle = 0;
			this.videoCapture1.Video_Renderer_Stretch = false;
			this.videoCapture1.Video_Renderer_Zoom_Ratio = 0;
			this.videoCapture1.Video_Renderer_Zoom_ShiftX = 0;
			this.videoCapture1.Video_Renderer_Zoom_ShiftY = 0;
			this.videoCapture1.Video_Resize_LetterBox = true;
			this.videoCapture1.Video_Resize_Mode = VisioForge.Types.VFResizeMode.Original;
			this.videoCapture1.Video_Resize_NewHeight = 0;
			this.videoCapture1.Video_Resize_NewWidth = 0;
			this.videoCapture1.Video_ResizeOrCrop_Enabled = false;
			this.videoCapture1.Video_Rotation = VisioForge.Types.VFRotateMode.NONE;
			this.videoCapture1.Video_Sample_Grabber_Enabled = false;
			this.videoCapture1.Video_Sample_Grabber_UseForVideoEffects = false;
			this.videoCapture1.Video_Still_Frames_Grabber_Enabled = false;
			this.videoCapture1.Video_Use_Compression = true;
			this.videoCapture1.Video_Use_Compression_DecodeUncompressedToRGB = true;
			this.videoCapture1.Virtual_Camera_Output_Enabled = false;
			this.videoCapture1.Virtual_Camera_Output_LicenseKey = null;
			this.videoCapture1.VLC_Path = null;
			this.videoCapture1.WebM_Audio_Quality = 80;
			this.videoCapture1.WebM_Video_ARNR_MaxFrames = -1;
			this.videoCapture1.WebM_Video_ARNR_Strength = -1;
			this.videoCapture1.WebM_Video_ARNR_Type = -1;
			this.videoCapture1.WebM_Video_AutoAltRef = false;
			this.videoCapture1.WebM_Video_Bitrate = 2000;
			this.videoCapture1.WebM_Video_CPUUsed = -17;
			this.videoCapture1.WebM_Video_Decimate = -1;
			this.videoCapture1.WebM_Video_DecoderBufferInitialSize = -1;
			this.videoCapture1.WebM_Video_DecoderBufferOptimalSize = -1;
			this.videoCapture1.WebM_Video_DecoderBufferSize = -1;
			this.videoCapture1.WebM_Video_DropframeThreshold = -1;
			this.videoCapture1.WebM_Video_Encoder = VisioForge.Types.WebMVideoEncoder.VP8;
			this.videoCapture1.WebM_Video_EndUsage = VisioForge.Types.VP8EndUsageMode.Auto;
			this.videoCapture1.WebM_Video_ErrorResilient = false;
			this.videoCapture1.WebM_Video_FixedKeyframeInterval = -1;
			this.videoCapture1.WebM_Video_KeyframeMaxInterval = -1;
			this.videoCapture1.WebM_Video_KeyframeMinInterval = -1;
			this.videoCapture1.WebM_Video_KeyframeMode = VisioForge.Types.VP8KeyframeMode.Auto;
			this.videoCapture1.WebM_Video_LagInFrames = -1;
			this.videoCapture1.WebM_Video_MaxQuantizer = -1;
			this.videoCapture1.WebM_Video_MinQuantizer = -1;
			this.videoCapture1.WebM_Video_Mode = VisioForge.Types.VP8QualityMode.Auto;
			this.videoCapture1.WebM_Video_OvershootPct = -1;
			this.videoCapture1.WebM_Video_SpatialResamplingAllowed = false;
			this.videoCapture1.WebM_Video_SpatialResamplingDownThreshold = -1;
			this.videoCapture1.WebM_Video_SpatialResamplingUpThreshold = -1;
			this.videoCapture1.WebM_Video_StaticThreshold = -1;
			this.videoCapture1.WebM_Video_ThreadCount = 8;
			this.videoCapture1.WebM_Video_TokenPartition = -1;
			this.videoCapture1.WebM_Video_UndershootPct = -1;
			this.videoCapture1.WMV_Custom_Audio_Codec = "";
			this.videoCapture1.WMV_Custom_Audio_Format = "";
			this.videoCapture1.WMV_Custom_Audio_LanguageID = "";
			this.videoCapture1.WMV_Custom_Audio_Mode = VisioForge.Types.VFWMVStreamMode.CBR;
			this.videoCapture1.WMV_Custom_Audio_PeakBitrate = 0;
			this.videoCapture1.WMV_Custom_Audio_PeakBufferSize = ((byte)(0));
			this.videoCapture1.WMV_Custom_Audio_Quality = ((byte)(0));
			this.videoCapture1.WMV_Custom_Audio_StreamPresent = false;
			this.videoCapture1.WMV_Custom_Profile_Description = "";
			this.videoCapture1.WMV_Custom_Profile_Language = "";
			this.videoCapture1.WMV_Custom_Profile_Name = "";
			this.videoCapture1.WMV_Custom_Video_Bitrate = 0;
			this.videoCapture1.WMV_Custom_Video_Buffer_Size = 0;
			this.videoCapture1.WMV_Custom_Video_Buffer_UseDefault = false;
			this.videoCapture1.WMV_Custom_Video_Codec = "";
			this.videoCapture1.WMV_Custom_Video_FrameRate = 0;
			this.videoCapture1.WMV_Custom_Video_Height = 0;
			this.videoCapture1.WMV_Custom_Video_KeyFrameInterval = ((byte)(0));
			this.videoCapture1.WMV_Custom_Video_Mode = VisioForge.Types.VFWMVStreamMode.CBR;
			this.videoCapture1.WMV_Custom_Video_PeakBitRate = 0;
			this.videoCapture1.WMV_Custom_Video_PeakBufferSizeSeconds = ((byte)(0));
			this.videoCapture1.WMV_Custom_Video_Quality = ((byte)(0));
			this.videoCapture1.WMV_Custom_Video_SizeSameAsInput = false;
			this.videoCapture1.WMV_Custom_Video_Smoothness = ((byte)(0));
			this.videoCapture1.WMV_Custom_Video_StreamPresent = false;
			this.videoCapture1.WMV_Custom_Video_TVSystem = VisioForge.Types.VFWMVTVSystem.NTSC;
			this.videoCapture1.WMV_Custom_Video_Width = 0;
			this.videoCapture1.WMV_External_Profile_File_Name = "";
			this.videoCapture1.WMV_External_Profile_Text = null;
			this.videoCapture1.WMV_Internal_Profile_Name = "Windows Media Video 9 for Local Network (768 kbps)";
			this.videoCapture1.WMV_Mode = VisioForge.Types.VFWMVMode.Custom;
			this.videoCapture1.WMV_V8_Profile_Name = "";
			this.videoCapture1.OnError += new System.EventHandler<VisioForge.Types.ErrorsEventArgs>(this.videoCapture1_OnError);
			// 
			// btnStart
			// 
			this.btnStart.ImageKey = "rec.bmp";
			this.btnStart.ImageList = this.imageList1;
			this.btnStart.Location = new System.Drawing.Point(489, 30);
			this.btnStart.Name = "btnStart";
			this.btnStart.Size = new System.Drawing.Size(75, 64);
			this.btnStart.TabIndex = 2;
			this.btnStart.UseVisualStyleBackColor = true;
			this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Silver;
			this.imageList1.Images.SetKeyName(0, "camera.bmp");
			this.imageList1.Images.SetKeyName(1, "rec.bmp");
			this.imageList1.Images.SetKeyName(2, "stop.bmp");
			this.imageList1.Images.SetKeyName(3, "caption48.bmp");
			// 
			// btnStop
			// 
			this.btnStop.ImageKey = "stop.bmp";
			this.btnStop.ImageList = this.imageList1;
			this.btnStop.Location = new System.Drawing.Point(572, 30);
			this.btnStop.Name = "btnStop";
			this.btnStop.Size = new System.Drawing.Size(75, 64);
			this.btnStop.TabIndex = 3;
			this.btnStop.UseVisualStyleBackColor = true;
			this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
			// 
			// cbVideoInputDevice
			// 
			this.cbVideoInputDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbVideoInputDevice.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbVideoInputDevice.FormattingEnabled = true;
			this.cbVideoInputDevice.Location = new System.Drawing.Point(8, 30);
			this.cbVideoInputDevice.Name = "cbVideoInputDevice";
			this.cbVideoInputDevice.Size = new System.Drawing.Size(386, 37);
			this.cbVideoInputDevice.TabIndex = 4;
			this.cbVideoInputDevice.SelectedIndexChanged += new System.EventHandler(this.cbVideoInputDevice_SelectedIndexChanged);
			// 
			// btnCamera
			// 
			this.btnCamera.ImageKey = "camera.bmp";
			this.btnCamera.ImageList = this.imageList1;
			this.btnCamera.Location = new System.Drawing.Point(573, 31);
			this.btnCamera.Name = "btnCamera";
			this.btnCamera.Size = new System.Drawing.Size(75, 64);
			this.btnCamera.TabIndex = 5;
			this.btnCamera.UseVisualStyleBackColor = true;
			this.btnCamera.Click += new System.EventHandler(this.btnCamera_Click);
			// 
			// lblInfo
			// 
			this.lblInfo.AutoSize = true;
			this.lblInfo.Location = new System.Drawing.Point(8, 77);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(46, 17);
			this.lblInfo.TabIndex = 7;
			this.lblInfo.Text = "label1";
			// 
			// timerReformat
			// 
			this.timerReformat.Interval = 200;
			this.timerReformat.Tick += new System.EventHandler(this.timerReformat_Tick);
			// 
			// buttonCaption
			// 
			this.buttonCaption.ImageIndex = 3;
			this.buttonCaption.ImageList = this.imageList1;
			this.buttonCaption.Location = new System.Drawing.Point(405, 30);
			this.buttonCaption.Name = "buttonCaption";
			this.buttonCaption.Size = new System.Drawing.Size(75, 64);
			this.buttonCaption.TabIndex = 8;
			this.buttonCaption.UseVisualStyleBackColor = true;
			this.buttonCaption.Click += new System.EventHandler(this.buttonCaption_Click);
			// 
			// panelControls
			// 
			this.panelControls.Controls.Add(this.btnStop);
			this.panelControls.Controls.Add(this.buttonCaption);
			this.panelControls.Controls.Add(this.btnCamera);
			this.panelControls.Controls.Add(this.btnStart);
			this.panelControls.Controls.Add(this.lblInfo);
			this.panelControls.Controls.Add(this.cbVideoInputDevice);
			this.panelControls.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelControls.Location = new System.Drawing.Point(0, 472);
			this.panelControls.Name = "panelControls";
			this.panelControls.Size = new System.Drawing.Size(666, 123);
			this.panelControls.TabIndex = 9;
			// 
			// CameraForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(666, 595);
			this.Controls.Add(this.panelControls);
			this.Controls.Add(this.videoCapture1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "CameraForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "WolfCamera";
			this.TopMost = true;
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CameraForm_FormClosing);
			this.Resize += new System.EventHandler(this.CameraForm_Resize);
			this.panelControls.ResumeLayout(false);
			this.panelControls.PerformLayout();
			this.ResumeLayout(false); 

        }

		/// <summary>
		/// Saves the current preview frame as a full-quality JPEG to the next photo path. It then
		/// writes an empty caption stamped with the current time and plays the shutter sound.
		/// </summary>
		private void btnCamera_Click(object sender, System.EventArgs e)
		{
			lblInfo.Text = "";

			string filename = _notes.GetNextPhotoPath("JPG");
			_errorlog.Log(WolfErrorLog.ErrorMessageLevel.Testing, "Click. Save to: " + filename);

			// The photo's path becomes the caption target before the frame is saved, which enables
			// the caption button for it.
			_captionfilename = filename;
			ShowCapButton();

			this.videoCapture1.Frame_Save(filename, VFImageFormat.vfif_JPEG, 100);
			Notes.WritePhotoCaption(filename, "", DateTime.Now);

			VoiceOver.Play(VoiceOver.VoiceOverTypes.CameraShuttera, true);
			lblInfo.Text = "Photo taken.";
		}

		/// <summary>
		/// Library errors are only shown in the info label, replacing any status text there.
		/// </summary>
		private void videoCapture1_OnError(object sender, VisioForge.Types.ErrorsEventArgs e)
		{
			this.lblInfo.Text = "Error! " + e.Message;
		}

		/// <summary>
		/// RestoreBounds is used only when minimized. A maximized window therefore saves its
		/// maximized bounds.
		/// </summary>
		private void CameraForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// save layout
			Rectangle bounds = (this.WindowState == FormWindowState.Minimized) ? this.RestoreBounds : this.Bounds;
			_registy.WriteRegistryItem("XPOS", bounds.X);
			_registy.WriteRegistryItem("YPOS", bounds.Y);
			_registy.WriteRegistryItem("XSIZE", bounds.Width);
			_registy.WriteRegistryItem("YSIZE", bounds.Height);

			// Only maximized or not is stored; a minimized window is saved as state 0 along with
			// its restored position and size.
			if (this.WindowState == FormWindowState.Maximized)
			{
				_registy.WriteRegistryItem("STATE", 1);
			}
			else
			{
				_registy.WriteRegistryItem("STATE", 0);
			}
		}

		// to give form time to adjust - must have done

		
		private void timerReformat_Tick(object sender, EventArgs e)
		{
			// Runs once only; the timer is switched off first so the restore below is not repeated
			// every 200 ms.
			this.timerReformat.Enabled = false;

			// restore layout

			int x = (int)_registy.GetRegistryItem("XPOS", 30);
			int y = (int)_registy.GetRegistryItem("YPOS", 30);
			int xs = (int)_registy.GetRegistryItem("XSIZE", 660);
			int ys = (int)_registy.GetRegistryItem("YSIZE", 480);
			int state = (int)_registy.GetRegistryItem("STATE", 1);

			// A stored STATE of 0 restores a normal window; any other value, and the default of 1
			// when nothing is stored, maximizes it.
			if(state == 0)
			{
				this.WindowState = FormWindowState.Normal;
			}
			else 
			{
				this.WindowState = FormWindowState.Maximized;
			}
			
			this.Size = new Size(xs, ys);
			this.Location = new Point(x, y);

			// Logs the form size and the preview size after the restore.
			_errorlog.Log(WolfErrorLog.ErrorMessageLevel.Testing, "Window X=" + this.Width.ToString());
			_errorlog.Log(WolfErrorLog.ErrorMessageLevel.Testing, "Window Y=" + this.Height.ToString());

			_errorlog.Log(WolfErrorLog.ErrorMessageLevel.Testing, "WIN X=" + this.videoCapture1.Width.ToString());
			_errorlog.Log(WolfErrorLog.ErrorMessageLevel.Testing, "WIN Y=" + this.videoCapture1.Height.ToString());


			// Docking is reapplied after the size and location change so the panel stays at the
			// bottom and the preview at the top.
			this.panelControls.Dock = DockStyle.Bottom;
			this.videoCapture1.Dock = DockStyle.Top;
		}

		private void ShowCapButton()
		{
			// Captioning is allowed only once a photo or video file name exists; it stays disabled
			// until then.
			buttonCaption.Enabled = (_captionfilename != null && _captionfilename.Length > 0);
		}

		private void buttonCaption_Click(object sender, EventArgs e)
		{
			if (_captionfilename !=null && _captionfilename.Length > 0)
			{
				string cap = null;
				// mytime is filled in by the caption read and written back unchanged, so editing
				// the text keeps the original timestamp.
				DateTime mytime = new DateTime();

				if (_videomode)
				{
					// Reads the existing caption and its stored time for the photo or video,
					// according to the mode.
					cap = Notes.GetVideoCaption(_captionfilename, out mytime);
				}
				else 
				{
					cap = Notes.GetPhotoCaption(_captionfilename, out mytime);
				}
				// A missing caption is treated as empty text so the dialog always gets a string.
				if(cap == null)
				{
					cap = "";
				}
				// TopMost is dropped while the caption dialog is open so the dialog is not hidden
				// behind this form, then restored afterwards.
				this.TopMost = false;
				Caption c = new Caption(cap);
				// Only OK writes the caption; cancelling leaves the stored caption unchanged.
				if(c.ShowDialog() == DialogResult.OK)
				{
					if (_videomode)
					{
						Notes.WriteVideoCaption(_captionfilename, c.Value, mytime);
					}
					else 
					{
						Notes.WritePhotoCaption(_captionfilename, c.Value, mytime);
					}
				}
				// TopMost is turned back on whatever the dialog result was.
				this.TopMost = true;
			}
		}

		/// <summary>
		/// Keeps the preview above the bottom control panel: the video gets the client height minus
		/// the panel height, so a 595 high client with a 123 high panel leaves 472 for video.
		/// </summary>
		private void CameraForm_Resize(object sender, System.EventArgs e)
		{
			// reduce height window for controls
			this.videoCapture1.Height = this.ClientRectangle.Height - this.panelControls.Height;
			// Top docking keeps the height just set while the width follows the form.
			this.videoCapture1.Dock = DockStyle.Top;
			this.videoCapture1.Refresh();
		}
	}
}
