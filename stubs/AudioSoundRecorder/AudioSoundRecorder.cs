// Stand-in for the commercial AudioSoundRecorder recording control that the audio note recorder
// (FormPC) places on its form. Only the members FormPC uses. There is no sound device here:
// the one input device records a generated tone in real time, from Start to Stop, into memory.
namespace AudioSoundRecorder
{
    using System;
    using System.Diagnostics;
    using System.Windows.Forms;

    public class AudioSoundRecorder : Control
    {
        public delegate void EventHandler(object sender, EventArgs e);

        public delegate void SoundExportDoneEventHandler(object sender, SoundExportDoneEventArgs e);

        private readonly Stopwatch recording = new Stopwatch();
        private enumRecordingModes recordingMode;

        public event EventHandler SoundPlaybackDone;

        public event SoundExportDoneEventHandler SoundExportDone;

        public AudioSoundRecorder()
        {
            this.RecordedSound = new RecordedSound(this);
        }

        public RecordedSound RecordedSound { get; }

        public EncodeFormats EncodeFormats { get; } = new EncodeFormats();

        public string EncodeAacCustomString { get; set; }

        public enumAacEncodeModes EncodeAacMode { get; set; }

        public float EncodeAacQuality { get; set; }

        public bool EncodeAacWrapInMP4 { get; set; }

        public enumEncodingFormats EncodeFormatForCdRipping { get; set; }

        public enumEncodingFormats EncodeFormatForExporting
        {
            get { return this.EncodeFormats.ForExporting; }
            set { this.EncodeFormats.ForExporting = value; }
        }

        public enumEncodingFormats EncodeFormatForRecording { get; set; }

        public int EncodeMp3ABR { get; set; }

        public int EncodeMp3CBR { get; set; }

        public string EncodeMp3CustomString { get; set; }

        public bool EncodeMp3Downmix { get; set; }

        public enumMp3EncodeModes EncodeMp3Mode { get; set; }

        public enumMp3EncodePresets EncodeMp3Presets { get; set; }

        public int EncodeOggBitrate { get; set; }

        public string EncodeOggCustomString { get; set; }

        public bool EncodeOggDownmix { get; set; }

        public enumOggEncodeModes EncodeOggMode { get; set; }

        public float EncodeOggQuality { get; set; }

        public int EncodeOggResampleFreq { get; set; }

        public int EncodeWmaCBR { get; set; }

        public enumWmaEncodeModes EncodeWmaMode { get; set; }

        public int EncodeWmaVBRQuality { get; set; }

        public int SilenceThreshold { get; set; }

        /// <summary>
        /// The one input device is the tone generator.
        /// </summary>
        public short GetInputDevicesCount()
        {
            return 1;
        }

        /// <summary>
        /// Starts with an empty sound in memory.
        /// </summary>
        public void InitRecordingSystem()
        {
            this.RecordedSound.Clear();
        }

        /// <summary>
        /// Append adds what is recorded or loaded next to the sound in memory; force overwrite
        /// replaces it.
        /// </summary>
        public void SetRecordingMode(enumRecordingModes mode)
        {
            this.recordingMode = mode;
        }

        /// <summary>
        /// Loads a WAV file into memory. The output path is not used: the sound stays in memory.
        /// </summary>
        public enumErrorCodes StartFromFile(string strOutputPath, string strInputPath)
        {
            try
            {
                float[] samples = RecordedSound.ReadWaveFile(strInputPath);
                this.StartTake();
                this.RecordedSound.Append(samples);
                return enumErrorCodes.enumSUCCESS;
            }
            catch (Exception)
            {
                return enumErrorCodes.enumERR_LOADING_FILE;
            }
        }

        /// <summary>
        /// Records from the input device until Stop. The output path is not used: the take stays
        /// in memory.
        /// </summary>
        public void StartFromDirectSoundDevice(short nDeviceIndex, short nChannelIndex, string strOutputPath)
        {
            this.StartTake();
            this.recording.Restart();
        }

        /// <summary>
        /// Ends a recording: the device's signal for the time it ran is added to the sound.
        /// </summary>
        public void Stop()
        {
            if (this.recording.IsRunning)
            {
                this.recording.Stop();
                this.RecordedSound.Append(RecordedSound.Tone(this.recording.Elapsed));
            }
        }

        private void StartTake()
        {
            if (this.recordingMode == enumRecordingModes.enumFORCE_OVERWRITE)
            {
                this.RecordedSound.Clear();
            }
        }

        /// <summary>
        /// Runs raise on this thread once the given time has passed; the timer returned cancels it.
        /// </summary>
        internal Timer RaiseLater(int milliseconds, Action raise)
        {
            Timer timer = new Timer { Interval = Math.Max(1, milliseconds) };
            timer.Tick += (sender, e) =>
            {
                timer.Dispose();
                raise();
            };
            timer.Start();
            return timer;
        }

        internal void OnSoundPlaybackDone()
        {
            this.SoundPlaybackDone?.Invoke(this, EventArgs.Empty);
        }

        internal void OnSoundExportDone()
        {
            this.SoundExportDone?.Invoke(this, new SoundExportDoneEventArgs());
        }
    }
}
