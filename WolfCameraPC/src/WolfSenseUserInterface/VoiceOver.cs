/*
 * Plays the application's audio cues, picking a WAV file by cue type and by a voice-over mode read
 * lazily from the registry. Play, PlayAndWait and Beep all resolve a path through SoundFilePath
 * and pass it to the winmm PlaySound function. All state is static and shared: the mode, which
 * Play loads on first use, and the audio root folder, which SoundFilePath builds once. Until Play
 * or RegistrySetting has run, the mode is NotSet, so non-forced cues from PlayAndWait find no file
 * and stay silent.
 */
using com.PrineRex.Utilities;
using System;
using System.IO;
using System.Media;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace com.PrineRex.WolfSenseUserInterface
{   
    public class VoiceOver
    {
        /// <summary>
        /// Flag values passed to winmm PlaySound; this class combines only SND_FILENAME and
        /// SND_ASYNC.
        /// </summary>
        [Flags]
        public enum SoundFlags
        {
            SND_SYNC = 0,
            SND_ASYNC = 1,
            SND_NODEFAULT = 2,
            SND_MEMORY = 4,
            SND_LOOP = 8,
            SND_NOSTOP = 0x10,
            SND_NOWAIT = 0x2000,
            SND_ALIAS = 0x10000,
            SND_ALIAS_ID = 0x110000,
            SND_FILENAME = 0x20000,
            SND_RESOURCE = 0x40004
        }


        /// <summary>
        /// Cue identifiers; each one except Mute maps to a WAV file name in SoundFilePath.
        /// </summary>
        public enum VoiceOverTypes
        {
            Mute,
            ErrorHasOccurred,
            Error,
            Confirmed,
            Notification,
            DataCaptured,
            LogInProgress,
            LogStopped,
            NoteCaptured,
            CameraShuttera,
            LowRefUpdate,
            HighRefUpdated,
            PleaseWait,
            PleaseConfirm,
            ReadingUpdatedNotSent,
            Cancelled,
            SensorCalUpdatedOnProbe,
            Erase,
            BatteryLow,
            Alarm,
            Warning
        }

        public enum VoiceOverMode
        {
            NotSet = 0,
            Mute = 1,
            Human = 2,
            HumanThenTones = 3,
            HumanThanSilent=4,
            Sounds = 5
        }

        [DllImport("winmm.dll", SetLastError = true)]
        private static extern bool PlaySound(string pszSound, IntPtr hMod, SoundFlags sf);

        /// <summary>
        /// Shared by every caller; stays NotSet until Play or RegistrySetting assigns it.
        /// </summary>
        protected static VoiceOverMode _voiceovermode = VoiceOverMode.NotSet;
        /// <summary>
        /// Empty means not yet built; SoundFilePath fills it on first call and reuses it
        /// afterwards.
        /// </summary>
        protected static string _root = "";

        public static VoiceOverMode CurrentVoiceOverMode
        {
            get { return _voiceovermode; }
        }
        /// <summary>
        /// Reads the "VoiceOverMode" item from the "UI" registry area, passing HumanThenTones as
        /// the fallback value, and caches the result in _voiceovermode.
        /// </summary>
        public static VoiceOverMode RegistrySetting()
        {
            WolfRegistry reg = new WolfRegistry("UI");
            _voiceovermode = (VoiceOverMode)(int)reg.GetRegistryItem("VoiceOverMode", (object)(int)VoiceOverMode.HumanThenTones);
            return _voiceovermode;
        }

        /// <summary>
        /// Returns null for a cue with no file (Mute), and an empty string when the mode is Mute or
        /// NotSet and forcesound is false. Example: DataCaptured in HumanThenTones gives _root +
        /// "English\Data.Wav"; with forcesound true it gives _root + "Sounds\Data.Wav".
        /// </summary>
        protected static string SoundFilePath(VoiceOverTypes type, bool forcesound)
        {
            if (_root.Length == 0)
            {
                WolfPaths paths = new WolfPaths();
                _root = paths.ApplicationFilesFolder + "Audio Queues\\";
            }

            string file = "";

            switch (type)
            {
                case VoiceOverTypes.ErrorHasOccurred: file = "Err1.wav"; break;
                case VoiceOverTypes.Error: file = "Err2.wav"; break;
                case VoiceOverTypes.LogInProgress: file = "Log.Wav"; break;
                case VoiceOverTypes.LogStopped: file = "LogStopped.Wav"; break;
                case VoiceOverTypes.DataCaptured: file = "Data.Wav"; break;
                case VoiceOverTypes.NoteCaptured: file = "Note.Wav"; break;
                case VoiceOverTypes.Confirmed: file = "Confirmed.Wav"; break;
                case VoiceOverTypes.LowRefUpdate: file = "LowRef.Wav"; break;
                case VoiceOverTypes.HighRefUpdated: file = "HighRef.Wav"; break;
                case VoiceOverTypes.PleaseWait: file = "Wait.Wav"; break;
                case VoiceOverTypes.PleaseConfirm: file = "Confirm.Wav"; break;
                case VoiceOverTypes.ReadingUpdatedNotSent: file = "ReadingUpdated.Wav"; break;
                case VoiceOverTypes.SensorCalUpdatedOnProbe: file = "CalUpdated.Wav"; break;
                case VoiceOverTypes.Erase: file = "Erase.Wav"; break;
                case VoiceOverTypes.Notification: file = "Notify.Wav"; break;
                case VoiceOverTypes.BatteryLow: file = "BatteryLow.Wav"; break;
                case VoiceOverTypes.Cancelled: file = "Cancelled.Wav"; break;
                case VoiceOverTypes.CameraShuttera: file = "Camera.Wav"; break;
                case VoiceOverTypes.Alarm: file = "Alarm.Wav"; break;
                case VoiceOverTypes.Warning: file = "Warning.Wav"; break;
            }

            if (file.Length == 0)
            {
                return null;
            }

            string filename="";
            VoiceOverMode mode = _voiceovermode;
            // Forcing sound overrides the stored mode for this call only; _voiceovermode is left
            // unchanged.
            if (forcesound == true) mode = VoiceOverMode.Sounds;
            if(mode == VoiceOverMode.Sounds)
            {
                filename = _root + "Sounds\\" + file;
            }
            else if(mode==VoiceOverMode.Human ||
                    mode==VoiceOverMode.HumanThanSilent ||
                    mode==VoiceOverMode.HumanThenTones)
            {
                filename = _root + "English\\" + file;
            }

            return filename;
        }

        /// <summary>
        /// Omits SND_ASYNC, so the call blocks until the clip ends. It never loads the registry
        /// mode itself.
        /// </summary>
        public static void PlayAndWait(VoiceOverTypes type, bool forcesounds)
        {
            if (_voiceovermode == VoiceOverMode.Mute)
            {
                return;
            }
            
            string path = SoundFilePath(type, forcesounds);
            // A missing file, or no file for the mode, plays nothing.
            if (path == null || path.Length == 0) return;
            if (File.Exists(path))
            {
                bool success = PlaySound(path, IntPtr.Zero, SoundFlags.SND_FILENAME);
            }
        }

        /// <summary>
        /// Always asks for the Sounds-folder notification file and ignores the Mute mode; if that
        /// file is missing nothing plays.
        /// </summary>
        public static void Beep()
        {
            string path = SoundFilePath(VoiceOverTypes.Notification, true);
            if (path == null || path.Length == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }
            if (File.Exists(path))
            {
                bool success = PlaySound(path, IntPtr.Zero, SoundFlags.SND_FILENAME);
            }
           
        }

        /// <summary>
        /// Non-blocking playback; any exception, including one from the registry read, is
        /// swallowed.
        /// </summary>
        public static void Play(VoiceOverTypes type, bool forcesounds)
        {
            try
            {
                if (_voiceovermode == VoiceOverMode.NotSet) _voiceovermode = RegistrySetting();
                // Under Mute only BatteryLow gets past this check, and it still needs forcesounds
                // true. Otherwise SoundFilePath returns an empty path for Mute.
                if (_voiceovermode == VoiceOverMode.Mute && type!=VoiceOverTypes.BatteryLow) return;

                // The logging cue is dropped in the Human and HumanThanSilent modes. It still
                // plays in HumanThenTones (English folder) and Sounds.
                if(type == VoiceOverTypes.LogInProgress)
                {
                    if(_voiceovermode == VoiceOverMode.Human) return;
                    if (_voiceovermode == VoiceOverMode.HumanThanSilent) return;
                }

                string path = SoundFilePath(type, forcesounds);
                if (path == null || path.Length == 0) return;
                
                if (File.Exists(path))
                {
                    // SND_ASYNC returns at once; a later Play call starts its own sound while this
                    // one may still be playing.
                    bool success = PlaySound(path, IntPtr.Zero, SoundFlags.SND_ASYNC | SoundFlags.SND_FILENAME);
                }
            }
            catch
            {
            }
        }
    }
}
