/*
 * Runs a small dialog for recording, playing, erasing and saving one WAV audio note whose path
 * comes from the name passed to the constructor. The constructor works out the file and directory,
 * picks the starting state and shows a free-space estimate. Load then checks for input devices,
 * sets the recorder to floating-point WAV in append mode and loads any existing non-empty file.
 * The four bitmap buttons send their clicks through one handler to Erase, Play, Stop and Record,
 * and SetButtonStates stores audioState and enables the buttons to match it. Closing the form or
 * pressing OK first calls Stop. If that leaves _bHaveRecording set, an asynchronous export to
 * _audioFile starts and closing waits until SoundExportDone clears the flag and exits.
 */
namespace CSAudioModulePC
{
    using AudioSoundRecorder;
    using com.PrineRex.CSAudioModule;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// The constructor must run before Load, because Load reads the _audioFile and audioState
    /// values that the constructor leaves.
    /// </summary>
    public class FormPC : Form
    {
        /// <summary>
        /// Every capture, playback, load and export goes through this one recorder control, which
        /// InitializeAudioRecorder creates and adds to the form.
        /// </summary>
        private AudioSoundRecorder _audioSoundRecorder;
        /// <summary>
        /// Holds the full ".wav" path, or stays null when the constructor disables the form;
        /// File.Exists returns false for null, so later checks treat that as no file.
        /// </summary>
        private string _audioFile;
        /// <summary>
        /// Stop reads this state to decide whether to end playback or capture. SetButtonStates
        /// writes it, and so do the constructor and Load.
        /// </summary>
        private AudioState audioState;
        /// <summary>
        /// The three arrays share one index order, which matches ButtonID: 0 Erase, 1 Play, 2 Stop,
        /// 3 Record. SetButtonImages relies on that pairing.
        /// </summary>
        public BitmapButton[] _btnBitmap = new BitmapButton[4];
        public Image[] _btnDisabledImage = new Image[4];
        public Image[] _btnEnabledImage = new Image[4];
        /// <summary>
        /// Set when a capture is stopped and cleared by Erase or the export-done handler; while it
        /// is true, closing turns into a save.
        /// </summary>
        private bool _bHaveRecording;
        private Button btn_ok;
        private IContainer components;
        private Label file_label;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label memory_label;
        /// <summary>
        /// Load sets these three: the number of input devices, device 0 when there is one, and
        /// channel -1 in every case.
        /// </summary>
        public short m_nCurrChannelIndex;
        public short m_nCurrDeviceIndex;
        public short m_nInputDevices;
        private PictureBox pictureBox1;

        /// <summary>
        /// A null name throws at the first Replace, and an empty name leaves the form disabled with
        /// no file.
        /// </summary>
        public FormPC(string locname)
        {
            // The caller's name may end in ".wav"; it is normalised to ".loc" here and turned back
            // to ".wav" below, so either form gives the same audio path.
            locname = locname.Replace(".wav", ".loc");
            this.InitializeComponent();
            // This must follow InitializeComponent, because it moves label1 to label3, which that
            // method creates.
            this.InitializeButtons();
            this.InitializeAudioRecorder();
            // The designer back colour is captured before the form turns white so the OK button
            // keeps its original look.
            Color backColor = this.BackColor;
            this.BackColor = Color.White;
            this.btn_ok.BackColor = backColor;
            string path = "";
            if (locname.Length != 0)
            {
                // Everything before the last separator, '\' or '/', is taken as the site directory. A
                // non-empty name with neither makes LastIndexOfAny return -1, and Substring then throws.
                path = locname.Substring(0, locname.LastIndexOfAny(new char[] { '\\', '/' }));
            }
            if (locname.Length == 0)
            {
                this.file_label.Text = "Audio Note: No audio file specified";
                // Disable makes FormPC_Load leave every button off. _audioFile stays null, so none
                // of the file checks find a file.
                this.audioState = AudioState.Disable;
            }
            else if (!Directory.Exists(path))
            {
                this.file_label.Text = "Audio Note: site directory not found: " + SensibleSiteAndLocationName(path, true);
                this.audioState = AudioState.Disable;
            }
            else
            {
                // The label shows the parent folder and the file name without its extension, so
                // "C:\a\site\loc.wav" shows as "site\loc".
                this._audioFile = locname.Replace(".loc", ".wav");
                this.audioState = AudioState.None;
                this.file_label.Text = "Audio Note: " + SensibleSiteAndLocationName(this._audioFile, false);
                // The file itself need not exist yet, because only its directory and drive root
                // are read from this FileInfo.
                FileInfo info = new FileInfo(this._audioFile);
                try
                {
                    // Free bytes divided by 0x100000 gives whole megabytes.
                    long freeMegabytes = new DriveInfo(info.Directory.Root.ToString()).AvailableFreeSpace / 0x100000L;
                    // This is the megabytes per minute assumed for a 44.1 kHz recording. The cast
                    // below truncates it to 10, so 2048 MB shows as 204 minutes.
                    double megabytesPerMinute = 10.3359375;
                    long minutes = freeMegabytes / (long)megabytesPerMinute;
                    // Both values are long, so the "0.#" formats show whole numbers with no
                    // decimal part.
                    this.memory_label.Text = string.Format("Available Memory: " + SensibleSiteAndLocationName(info.DirectoryName, true) + " = {0:0.#} MB or approximately {1:0.#} minutes of recording at 44.1KHz.", freeMegabytes, minutes);
                }
                catch
                {
                    // An exception anywhere in the drive lookup or the estimate leaves only this
                    // message and does not stop the form from opening.
                    this.memory_label.Text = "Unable to calculate estimated recording space available.";
                }
            }
        }

        /// <summary>
        /// This runs only after an export that SaveRecordedMemoryToFileAndQuit requested. The flag
        /// is cleared first so the FormClosing raised by Close does not cancel and export again.
        /// </summary>
        private void _audioSoundRecorder_SoundExportDone(object sender, SoundExportDoneEventArgs e)
        {
            this._bHaveRecording = false;
            Application.Exit();
            base.Close();
        }

        /// <summary>
        /// When playback ends the buttons go back to None, which checks the file and the flag again
        /// to decide on Erase and Play.
        /// </summary>
        private void AudioSoundRecorder_SoundPlaybackDone(object sender, EventArgs e)
        {
            this.SetButtonStates(AudioState.None);
        }

        /// <summary>
        /// The IDs match the ButtonID enum order: Erase 0, Play 1, Stop 2, Record 3.
        /// </summary>
        private void bbm_BitmapButtonClicked(object sender, BitmapButtonArgs arg)
        {
            // An ID outside 0 to 3 matches no case and is ignored.
            switch (arg.buttonID)
            {
                case (int)ButtonID.Erase:
                    this.Erase();
                    return;

                case (int)ButtonID.Play:
                    this.Play();
                    return;

                case (int)ButtonID.Stop:
                    this.Stop();
                    return;

                case (int)ButtonID.Record:
                    this.Record();
                    return;
            }
        }

        /// <summary>
        /// The designer gives btn_ok a DialogResult of Cancel, so that button result applies in
        /// both branches below.
        /// </summary>
        private void btn_ok_Click(object sender, EventArgs e)
        {
            // Stop runs first so an active take is marked as a recording before the flag is
            // checked.
            this.Stop();
            if (this._bHaveRecording)
            {
                // The export finishes asynchronously, and the dialog closes from the
                // SoundExportDone handler.
                this.SaveRecordedMemoryToFileAndQuit();
            }
            else
            {
                base.DialogResult = DialogResult.Cancel;
                // Application.Exit ends the application's message loop instead of only hiding this
                // dialog.
                Application.Exit();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Deleting the file and clearing the recording in memory together mean that neither Play
        /// nor a later save can bring back the old audio.
        /// </summary>
        private void Erase()
        {
            if (File.Exists(this._audioFile))
            {
                File.Delete(this._audioFile);
            }
            // A range of 0 to -1 clears the whole sound held in memory as well as the file on
            // disk.
            this._audioSoundRecorder.RecordedSound.RequestDeleteRange(0, -1);
            // Clearing the flag stops a later close or OK from exporting the erased take.
            this._bHaveRecording = false;
            // With the file gone and the flag cleared, None turns off Erase and Play and leaves
            // only Record on.
            this.SetButtonStates(AudioState.None);
        }

        /// <summary>
        /// While a recording is unsaved, closing is cancelled and the export is started. The
        /// export-done handler clears the flag and closes again.
        /// </summary>
        private void FormPC_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing while a capture is running still keeps it, because Stop sets _bHaveRecording
            // before the check below.
            this.Stop();
            if (this._bHaveRecording)
            {
                this.SaveRecordedMemoryToFileAndQuit();
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Load runs after the constructor. Because of this, a Disable state chosen there for a
        /// missing file or directory still reaches SetButtonStates at the end.
        /// </summary>
        private void FormPC_Load(object sender, EventArgs e)
        {
            this.m_nInputDevices = this._audioSoundRecorder.GetInputDevicesCount();
            // With no input device, Disable is stored here but is only applied to the buttons at
            // the end of Load.
            if (this.m_nInputDevices == 0)
            {
                this.file_label.Text = "No recording input device detected.";
                this.m_nCurrDeviceIndex = -1;
                this.m_nCurrChannelIndex = -1;
                this.audioState = AudioState.Disable;
            }
            else
            {
                // audioState is left as the constructor set it, so a missing site directory still
                // disables the buttons even when a device exists.
                this.m_nCurrDeviceIndex = 0;
                // Channel -1 is passed to StartFromDirectSoundDevice by Record unchanged.
                this.m_nCurrChannelIndex = -1;
            }
            // The recording system is initialised before any encode format or recording mode is
            // set on it, and before the file is loaded.
            this._audioSoundRecorder.InitRecordingSystem();
            this._audioSoundRecorder.EncodeFormatForRecording = enumEncodingFormats.enumWAV;
            this._audioSoundRecorder.EncodeFormats.WAV.EncodeMode = enumWavEncodeModes.enumFLOATING_POINT;
            this._audioSoundRecorder.SetRecordingMode(enumRecordingModes.enumAPPEND);
            // A file that already exists is loaded into memory so it can be played, erased or
            // recorded over. A zero-length file is skipped.
            if (File.Exists(this._audioFile))
            {
                FileInfo info = new FileInfo(this._audioFile);
                if (info.Length > 0L)
                {
                    this._audioSoundRecorder.SetRecordingMode(enumRecordingModes.enumAPPEND);
                    enumErrorCodes codes = this._audioSoundRecorder.StartFromFile("", this._audioFile);
                    // A failed load only changes the label. The button states below still follow
                    // File.Exists, so an unreadable file still counts as present.
                    if (codes != enumErrorCodes.enumSUCCESS)
                    {
                        this.file_label.Text = "Unable to load file " + SensibleSiteAndLocationName(this._audioFile, false) + ". (" + codes.ToString() + ")";
                    }
                }
            }
            else if (this.audioState != AudioState.Disable)
            {
                // An existing zero-length file gets neither this message nor a load; it keeps the
                // constructor's label.
                this.file_label.Text = "Empty Audio File";
            }
            // For the None state, Erase and Play are on whenever the file exists, even a
            // zero-length one.
            this.SetButtonStates(this.audioState);
        }

        /// <summary>
        /// Only the playback-done event is wired here. The export-done handler is attached later,
        /// by SaveRecordedMemoryToFileAndQuit.
        /// </summary>
        private void InitializeAudioRecorder()
        {
            this._audioSoundRecorder = new AudioSoundRecorder();
            this._audioSoundRecorder.EncodeAacCustomString = null;
            this._audioSoundRecorder.EncodeAacMode = enumAacEncodeModes.enumVBR;
            this._audioSoundRecorder.EncodeAacQuality = 0f;
            this._audioSoundRecorder.EncodeAacWrapInMP4 = false;
            this._audioSoundRecorder.EncodeFormatForCdRipping = enumEncodingFormats.enumWAV;
            this._audioSoundRecorder.EncodeFormatForExporting = enumEncodingFormats.enumWAV;
            this._audioSoundRecorder.EncodeFormatForRecording = enumEncodingFormats.enumWAV;
            this._audioSoundRecorder.EncodeMp3ABR = 0;
            this._audioSoundRecorder.EncodeMp3CBR = 0;
            this._audioSoundRecorder.EncodeMp3CustomString = null;
            this._audioSoundRecorder.EncodeMp3Downmix = false;
            this._audioSoundRecorder.EncodeMp3Mode = enumMp3EncodeModes.enumVBR;
            this._audioSoundRecorder.EncodeMp3Presets = enumMp3EncodePresets.enumMEDIUM;
            this._audioSoundRecorder.EncodeOggBitrate = 0;
            this._audioSoundRecorder.EncodeOggCustomString = null;
            this._audioSoundRecorder.EncodeOggDownmix = false;
            this._audioSoundRecorder.EncodeOggMode = enumOggEncodeModes.enumQUALITY;
            this._audioSoundRecorder.EncodeOggQuality = 3f;
            this._audioSoundRecorder.EncodeOggResampleFreq = 0;
            this._audioSoundRecorder.EncodeWmaCBR = -1;
            this._audioSoundRecorder.EncodeWmaMode = enumWmaEncodeModes.enumVBR_QUALITY;
            this._audioSoundRecorder.EncodeWmaVBRQuality = 100;
            this._audioSoundRecorder.Location = new Point(8, 8);
            this._audioSoundRecorder.Name = "audioSoundRecorder1";
            this._audioSoundRecorder.SilenceThreshold = 0;
            // The recorder is a 0x30 = 48 pixel square control placed at (8, 8) on the form.
            this._audioSoundRecorder.Size = new Size(0x30, 0x30);
            this._audioSoundRecorder.TabIndex = 0x39;
            this._audioSoundRecorder.SoundPlaybackDone += new AudioSoundRecorder.EventHandler(this.AudioSoundRecorder_SoundPlaybackDone);
            // Because the recorder is added as a child control, it is disposed together with the
            // form.
            base.Controls.Add(this._audioSoundRecorder);
        }

        /// <summary>
        /// Each button loads its enabled and disabled bitmaps from embedded resources. The names
        /// must match the embedded files, because a missing one gives a null stream and the Bitmap
        /// constructor then throws.
        /// </summary>
        private void InitializeButtons()
        {
            Stream manifestResourceStream = null;
            this._btnBitmap[0] = new BitmapButton();
            // The buttons sit at x = 30, 90, 0x97 = 151 and 208, all at y = 0x40 = 64. Each label
            // is moved to its button's x, and Erase has no label.
            this._btnBitmap[0].Location = new System.Drawing.Point(30, 0x40);
            manifestResourceStream = base.GetType().Assembly.GetManifestResourceStream("CSAudioModulePC.Resources.erase_en.bmp");
            this._btnEnabledImage[0] = new Bitmap(manifestResourceStream);
            manifestResourceStream = base.GetType().Assembly.GetManifestResourceStream("CSAudioModulePC.Resources.erase_dis.bmp");
            this._btnDisabledImage[0] = new Bitmap(manifestResourceStream);
            this._btnBitmap[0].ButtonID = (int)ButtonID.Erase;
            this._btnBitmap[0].BitmapButtonClicked += new BitmapButtonClickedHandler(this.bbm_BitmapButtonClicked);
            base.Controls.Add(this._btnBitmap[0]);
            this._btnBitmap[1] = new BitmapButton();
            this._btnBitmap[1].Location = new System.Drawing.Point(90, 0x40);
            manifestResourceStream = base.GetType().Assembly.GetManifestResourceStream("CSAudioModulePC.Resources.play_en.bmp");
            this._btnEnabledImage[1] = new Bitmap(manifestResourceStream);
            manifestResourceStream = base.GetType().Assembly.GetManifestResourceStream("CSAudioModulePC.Resources.play_dis.bmp");
            this._btnDisabledImage[1] = new Bitmap(manifestResourceStream);
            this._btnBitmap[1].ButtonID = (int)ButtonID.Play;
            this._btnBitmap[1].BitmapButtonClicked += new BitmapButtonClickedHandler(this.bbm_BitmapButtonClicked);
            base.Controls.Add(this._btnBitmap[1]);
            this.label1.Location = new System.Drawing.Point(90, this.label1.Location.Y);
            this._btnBitmap[2] = new BitmapButton();
            this._btnBitmap[2].Location = new System.Drawing.Point(0x97, 0x40);
            manifestResourceStream = base.GetType().Assembly.GetManifestResourceStream("CSAudioModulePC.Resources.stop_en.bmp");
            this._btnEnabledImage[2] = new Bitmap(manifestResourceStream);
            manifestResourceStream = base.GetType().Assembly.GetManifestResourceStream("CSAudioModulePC.Resources.stop_dis.bmp");
            this._btnDisabledImage[2] = new Bitmap(manifestResourceStream);
            this._btnBitmap[2].ButtonID = (int)ButtonID.Stop;
            this._btnBitmap[2].BitmapButtonClicked += new BitmapButtonClickedHandler(this.bbm_BitmapButtonClicked);
            base.Controls.Add(this._btnBitmap[2]);
            this.label2.Location = new System.Drawing.Point(0x97, this.label2.Location.Y);
            this._btnBitmap[3] = new BitmapButton();
            this._btnBitmap[3].Location = new System.Drawing.Point(208, 0x40);
            manifestResourceStream = base.GetType().Assembly.GetManifestResourceStream("CSAudioModulePC.Resources.record_en.bmp");
            this._btnEnabledImage[3] = new Bitmap(manifestResourceStream);
            manifestResourceStream = base.GetType().Assembly.GetManifestResourceStream("CSAudioModulePC.Resources.record_dis.bmp");
            this._btnDisabledImage[3] = new Bitmap(manifestResourceStream);
            this._btnBitmap[3].ButtonID = (int)ButtonID.Record;
            this._btnBitmap[3].BitmapButtonClicked += new BitmapButtonClickedHandler(this.bbm_BitmapButtonClicked);
            base.Controls.Add(this._btnBitmap[3]);
            this.label3.Location = new System.Drawing.Point(208, this.label3.Location.Y);
        }

        /// <summary>
        /// This designer-style layout makes a TopMost dialog 0x124 x 0x111 = 292 x 273 pixels, with
        /// no minimise or maximise box. It also wires the Load and FormClosing handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(FormPC));
            this.pictureBox1 = new PictureBox();
            this.file_label = new Label();
            this.memory_label = new Label();
            this.label3 = new Label();
            this.label2 = new Label();
            this.label1 = new Label();
            this.btn_ok = new Button();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            this.SuspendLayout();
            this.pictureBox1.Cursor = Cursors.Default;
            this.pictureBox1.Image = (Image)manager.GetObject("pictureBox1.Image");
            this.pictureBox1.Location = new Point(12, 0xaf);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(0x35, 0x5e);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            this.file_label.Location = new Point(9, 9);
            this.file_label.Name = "file_label";
            this.file_label.Size = new Size(0x10b, 0x1f);
            this.file_label.TabIndex = 2;
            this.file_label.Text = "label1";
            this.memory_label.Cursor = Cursors.Default;
            this.memory_label.Location = new Point(12, 120);
            this.memory_label.Name = "memory_label";
            this.memory_label.Size = new Size(0x108, 0x2a);
            this.memory_label.TabIndex = 3;
            this.label3.Location = new Point(208, 0x5c);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x35, 20);
            this.label3.TabIndex = 7;
            this.label3.Text = "Record";
            this.label3.TextAlign = ContentAlignment.TopCenter;
            this.label2.Location = new Point(0x97, 0x5c);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x34, 20);
            this.label2.TabIndex = 8;
            this.label2.Text = "Stop";
            this.label2.TextAlign = ContentAlignment.TopCenter;
            this.label1.Location = new Point(90, 0x5c);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x35, 20);
            this.label1.TabIndex = 9;
            this.label1.Text = "Play";
            this.label1.TextAlign = ContentAlignment.TopCenter;
            this.btn_ok.Cursor = Cursors.Default;
            this.btn_ok.DialogResult = DialogResult.Cancel;
            this.btn_ok.Location = new Point(0xb5, 0xaf);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new Size(0x5e, 0x56);
            this.btn_ok.TabIndex = 10;
            this.btn_ok.Text = "OK";
            this.btn_ok.UseVisualStyleBackColor = true;
            this.btn_ok.Click += new EventHandler(this.btn_ok_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x124, 0x111);
            base.Controls.Add(this.btn_ok);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.memory_label);
            base.Controls.Add(this.file_label);
            base.Controls.Add(this.pictureBox1);
            base.Cursor = Cursors.Default;
            base.Icon = (Icon)manager.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "FormPC";
            this.Text = "Audio Note";
            base.TopMost = true;
            base.Load += new EventHandler(this.FormPC_Load);
            base.FormClosing += new FormClosingEventHandler(this.FormPC_FormClosing);
            ((ISupportInitialize)this.pictureBox1).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The buttons switch before playback starts, and SoundPlaybackDone switches them back when
        /// it ends.
        /// </summary>
        private void Play()
        {
            this.SetButtonStates(AudioState.Playing);
            this._audioSoundRecorder.RecordedSound.Play();
        }

        /// <summary>
        /// The state must be Recording before the device starts, because Stop only ends a capture
        /// and sets _bHaveRecording when it sees that state.
        /// </summary>
        private void Record()
        {
            // Earlier sound, whether on disk or in memory, is extended by the new take.
            if (File.Exists(this._audioFile) || (this._audioSoundRecorder.RecordedSound.GetDuration() > 0))
            {
                this._audioSoundRecorder.SetRecordingMode(enumRecordingModes.enumAPPEND);
            }
            else
            {
                this._audioSoundRecorder.SetRecordingMode(enumRecordingModes.enumFORCE_OVERWRITE);
            }
            this.SetButtonStates(AudioState.Recording);
            // An empty string as the last argument is what this call is given for the target.
            this._audioSoundRecorder.StartFromDirectSoundDevice(this.m_nCurrDeviceIndex, this.m_nCurrChannelIndex, "");
        }

        /// <summary>
        /// The export format and the floating-point WAV mode are set on the recorder before the
        /// export is requested.
        /// </summary>
        private void SaveRecordedMemoryToFileAndQuit()
        {
            // The export uses 0xac44 = 44100 Hz, 2 channels and 0x10 = 16 bits. Offset 0 with
            // duration -1 takes the whole recording.
            int FS = 0xac44;
            int nCHANNELS = 2;
            int nBITSPERSAMPLE = 0x10;
            int nTIME_OFFSET_MILLISECONDS = 0;
            int DURATION_MILLISECONDS = -1;
            this._audioSoundRecorder.EncodeFormats.ForExporting = enumEncodingFormats.enumWAV;
            this._audioSoundRecorder.EncodeFormats.WAV.EncodeMode = enumWavEncodeModes.enumFLOATING_POINT;
            // The export goes to _audioFile, the same path that Load reads and Erase deletes.
            this._audioSoundRecorder.RecordedSound.RequestExportToFile(FS, nCHANNELS, nBITSPERSAMPLE, nTIME_OFFSET_MILLISECONDS, DURATION_MILLISECONDS, this._audioFile);
            // The handler is attached after the request. Each call adds another subscription.
            this._audioSoundRecorder.SoundExportDone += new AudioSoundRecorder.SoundExportDoneEventHandler(this._audioSoundRecorder_SoundExportDone);
        }

        /// <summary>
        /// Invalidate makes each button paint again, so OnPaint draws the picture that matches its
        /// new Enabled value.
        /// </summary>
        private void SetButtonImages()
        {
            for (int i = 0; i < 4; i++)
            {
                // The same index i picks the image pair for the button, in ButtonID order.
                if (this._btnBitmap[i].Enabled)
                {
                    this._btnBitmap[i].Picture = this._btnEnabledImage[i];
                }
                else
                {
                    this._btnBitmap[i].Picture = this._btnDisabledImage[i];
                }
                this._btnBitmap[i].Invalidate();
            }
        }

        /// <summary>
        /// A state missing from the switch leaves every button's Enabled as it was, but the images
        /// are still refreshed.
        /// </summary>
        private void SetButtonStates(AudioState state)
        {
            this.audioState = state;
            switch (state)
            {
                case AudioState.None:
                    // Erase and Play need something to act on, either a file on disk or an unsaved
                    // take.
                    this._btnBitmap[0].Enabled = File.Exists(this._audioFile) || this._bHaveRecording;
                    this._btnBitmap[1].Enabled = File.Exists(this._audioFile) || this._bHaveRecording;
                    this._btnBitmap[2].Enabled = false;
                    this._btnBitmap[3].Enabled = true;
                    break;

                // Recording, Appending and Playing all enable only Stop, so the user can only stop
                // whatever is running.
                case AudioState.Recording:
                case AudioState.Appending:
                    this._btnBitmap[0].Enabled = false;
                    this._btnBitmap[2].Enabled = true;
                    this._btnBitmap[3].Enabled = false;
                    this._btnBitmap[1].Enabled = false;
                    break;

                case AudioState.Playing:
                    this._btnBitmap[0].Enabled = false;
                    this._btnBitmap[2].Enabled = true;
                    this._btnBitmap[3].Enabled = false;
                    this._btnBitmap[1].Enabled = false;
                    break;

                // Every button is off in this state, and a disabled BitmapButton raises no click,
                // so the form can only be closed.
                case AudioState.Disable:
                    this._btnBitmap[0].Enabled = false;
                    this._btnBitmap[2].Enabled = false;
                    this._btnBitmap[3].Enabled = false;
                    this._btnBitmap[1].Enabled = false;
                    break;
            }
            this.SetButtonImages();
        }

        /// <summary>
        /// This shortens a path for display to its last two parts, or just the last part when the
        /// pair is longer than 0x19 = 25 characters. For example, "C:\a\site\loc.wav" becomes
        /// "site\loc.wav".
        /// </summary>
        public static string SensibleSiteAndLocationName(string locname, bool site)
        {
            // Further examples: "loc.wav" has no separator, so num is 0 and the text comes back
            // whole; "dir\x.wav" gives num 1 and returns "x.wav".
            string str = "";
            string[] strArray = locname.Split(new char[] { '\\', '/' });
            int num = strArray.Length - 1;
            if (num > 1)
            {
                // A path ending in a separator has an empty last part, so "C:\a\" gives "a\".
                str = strArray[num - 1] + @"\" + strArray[num];
                if (str.Length > 0x19)
                {
                    str = strArray[num];
                }
            }
            else if (num > 0)
            {
                str = strArray[num];
            }
            else
            {
                str = locname;
            }
            if (!site)
            {
                // For file names everything from the first dot on is cut, so "a.b.wav" shows as
                // "a".
                strArray = str.Split(new char[] { '.' });
                // Split always returns at least one element, so index 0 exists even when the name
                // has no dot.
                str = strArray[0];
            }
            return str;
        }

        /// <summary>
        /// When nothing is playing or recording, Stop only resets the buttons to None.
        /// </summary>
        private void Stop()
        {
            // Stop acts only on the current state. Stopping a recording is what marks the take as
            // needing a save.
            if (this.audioState == AudioState.Playing)
            {
                // Playback is stopped on RecordedSound, while a capture below is stopped on the
                // recorder itself.
                this._audioSoundRecorder.RecordedSound.Stop();
            }
            if ((this.audioState == AudioState.Recording) || (this.audioState == AudioState.Appending))
            {
                this._audioSoundRecorder.Stop();
                this._bHaveRecording = true;
            }
            // Switching to None here, after the flag may have been set, lets Erase and Play turn
            // on for an unsaved take.
            this.SetButtonStates(AudioState.None);
        }
    }
}
