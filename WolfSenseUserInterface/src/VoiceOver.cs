/*
 * Plays short audio cues from WAV files under the application's Audio Queues folder, choosing a
 * spoken English subfolder or a Sounds subfolder by the current voice-over mode. It also pushes
 * the logging and alarm cue paths to the core Logger and Probe services. The mode is cached in a
 * static field that starts as NotSet; Play loads it from the registry on first use, while
 * SetupVoiceOver stores a new mode and reapplies the core settings. Playback goes through the
 * Windows PlaySound call, either blocking or asynchronous.
 */
using System;
using System.Runtime.InteropServices;
using com.PrineRex.Utilities;
using System.Media;
using System.IO;

namespace com.PrineRex.WolfSenseUserInterface
{
    #region class for voice over
    public class VoiceOver
    {
        /// <summary>
        /// These values are passed straight to the Windows PlaySound call, so they must match its
        /// flag constants.
        /// </summary>
        [Flags]
        public enum SoundFlags
        {
            SND_SYNC = 0x0000,  // play synchronously (default)
            SND_ASYNC = 0x0001,  // play asynchronously
            SND_NODEFAULT = 0x0002,  // silence (!default) if sound not found
            SND_MEMORY = 0x0004,  // pszSound points to a memory file
            SND_LOOP = 0x0008,  // loop the sound until next sndPlaySound
            SND_NOSTOP = 0x0010,  // don't stop any currently playing sound
            SND_NOWAIT = 0x00002000, // don't wait if the driver is busy
            SND_ALIAS = 0x00010000, // name is a registry alias
            SND_ALIAS_ID = 0x00110000, // alias is a pre d ID
            SND_FILENAME = 0x00020000, // name is file name
            SND_RESOURCE = 0x00040004  // name is resource name or atom
        }
        [DllImport("winmm.dll", SetLastError = true)]
        static extern bool PlaySound(string pszSound,
                                       IntPtr hMod, SoundFlags sf);
        /// <summary>
        /// Process-wide cache of the mode; NotSet until RegistrySetting or SetupVoiceOver runs.
        /// </summary>
        protected static VoiceOverMode _voiceovermode = VoiceOverMode.NotSet;
       /// <summary>
       /// Audio folder path, built on first use by SoundFilePath.
       /// </summary>
       protected static string _root = "";
       /// <summary>
       /// Does nothing without a processor. Reading the registry first refreshes the cached mode,
       /// so the paths below follow the stored setting. The Logger gets the log-in-progress cue
       /// with an interval of 15, 58 for Human, or int.MaxValue for HumanThanSilent; HumanThenTones
       /// keeps 15 but takes the cue from the Sounds folder. The Probe then gets the warning and
       /// alarm paths with an interval of 15. Failures are logged, not thrown.
       /// </summary>
       public static void AutoSetVoiceOver(WolfActionProcessor ap)
       {
           if(ap != null)
           {
               VoiceOverMode mode = RegistrySetting();
               string path = SoundFilePath(VoiceOverTypes.LogInProgress,false);

               string path_alarm = SoundFilePath(VoiceOverTypes.Alarm, false);
               string path_warning = SoundFilePath(VoiceOverTypes.Warning, false);


               int interval = 15;
               if(mode == VoiceOverMode.Human)
               {
                   interval = 58;
               }
               if(mode == VoiceOverMode.HumanThanSilent)
               {
                   interval = Int32.MaxValue;
               }
               if(mode == VoiceOverMode.HumanThenTones)
               {
                   path = SoundFilePath(VoiceOverTypes.LogInProgress,true);
               }
               // Null paths are sent as empty strings; in Mute or NotSet mode SoundFilePath
               // already returns an empty path.
               if(path == null || path.Length == 0){path="";}

               if(path_alarm == null || path_alarm.Length == 0) { path_alarm = ""; }

               if(path_warning == null || path_warning.Length == 0) { path_warning = ""; }
               
               Parameters p = new Parameters();
               p.Add("data",path);
               p.Add("interval",interval);

               Response r = ap.WolfCoreProcessor.SafeFunctionCall("Logger", "SetAudioQueue", p);
               if(r.IsError)
               {
                   ap.ErrorLogger.Log(WolfErrorLog.ErrorMessageLevel.Error, 
                       r.ErrorMessage);
               }
               interval = 15;
               p = new Parameters();
               p.Add("warn", path_warning);
               p.Add("alarm", path_alarm);
               p.Add("interval",interval);

               r = ap.WolfCoreProcessor.SafeFunctionCall("Probe", "SetAudioQueue", p);
               if(r.IsError)
               {
                   ap.ErrorLogger.Log(WolfErrorLog.ErrorMessageLevel.Error, 
                       r.ErrorMessage);
               }
           }
       }
        /// <summary>
        /// The registry is written before AutoSetVoiceOver is called because that method rereads
        /// the mode from the registry. The language is stored as the enum's name.
        /// </summary>
        public static void SetupVoiceOver(VoiceOverMode mode, com.PrineRex.Utilities.International.Languages 
            language, WolfActionProcessor ap)
        {
            _voiceovermode = mode;
            WolfRegistry r = new WolfRegistry("UI");
            r.WriteRegistryItem("VoiceOverMode", (int)mode);
            r.WriteRegistryItem("VoiceOverLanguage", (language.ToString()));
            
            AutoSetVoiceOver(ap);
        }

        public static VoiceOverMode CurrentVoiceOverMode
        {
            get
            {
                return _voiceovermode;
            }
        }


        /// <summary>
        /// Falls back to HumanThenTones when nothing is stored, and updates the cached mode as a
        /// side effect.
        /// </summary>
        public static VoiceOverMode RegistrySetting()
        {
            WolfRegistry r = new WolfRegistry("UI");
            object o = r.GetRegistryItem("VoiceOverMode",(int)VoiceOverMode.HumanThenTones);
            _voiceovermode = (VoiceOverMode)((int)o);
            return _voiceovermode;
        }
        /// <summary>
        /// Maps the cue to a file name, returning null for a type without one, such as Mute.
        /// forcesound picks the Sounds folder whatever the mode; otherwise the three Human modes
        /// pick the English folder and Sounds picks Sounds, while Mute and NotSet give an empty
        /// string. Example: Alarm in Human mode gives Alarm.Wav in the English folder under the
        /// root.
        /// </summary>
        protected static string SoundFilePath(VoiceOverTypes type, Boolean forcesound)
        {
            if(_root.Length ==0)
            {
                WolfPaths wp = new WolfPaths();
                _root = wp.ApplicationFilesFolder + "Audio Queues\\";
            }
            string filename = "";
            switch (type)
            {
                case VoiceOverTypes.ErrorHasOccurred:
                    filename = "Err1.wav"; break;
                case VoiceOverTypes.Error:
                    filename = "Err2.wav"; break;
                case VoiceOverTypes.LogInProgress:
                    filename = "Log.Wav"; break;
                case VoiceOverTypes.LogStopped:
                    filename = "LogStopped.Wav"; break;
                case VoiceOverTypes.DataCaptured:
                    filename = "Data.Wav"; break;
                case VoiceOverTypes.NoteCaptured:
                    filename = "Note.Wav"; break;
                case VoiceOverTypes.Confirmed:
                    filename = "Confirmed.Wav"; break;
                case VoiceOverTypes.LowRefUpdate:
                    filename = "LowRef.Wav"; break;
                case VoiceOverTypes.HighRefUpdated:
                    filename = "HighRef.Wav"; break;
                case VoiceOverTypes.PleaseWait:
                    filename = "Wait.Wav"; break;
                case VoiceOverTypes.PleaseConfirm:
                    filename = "Confirm.Wav"; break;
                case VoiceOverTypes.ReadingUpdatedNotSent:
                    filename = "ReadingUpdated.Wav"; break;
                case VoiceOverTypes.SensorCalUpdatedOnProbe:
                    filename = "CalUpdated.Wav"; break;
                case VoiceOverTypes.Erase:
                    filename = "Erase.Wav"; break;
                case VoiceOverTypes.Notification:
                    filename = "Notify.Wav"; break;
                case VoiceOverTypes.BatteryLow:
                    filename = "BatteryLow.Wav"; break;
                case VoiceOverTypes.Cancelled:
                    filename = "Cancelled.Wav"; break;
                case VoiceOverTypes.CameraShuttera:
                    filename = "Camera.Wav"; break;

                case VoiceOverTypes.Alarm:
                    filename = "Alarm.Wav";
                    break;
                case VoiceOverTypes.Warning:
                    filename = "Warning.Wav";
                    break;
            }
            if(filename.Length ==0){return null;}
            string fullfilepath="";
            VoiceOverMode vm = CurrentVoiceOverMode;
            if(forcesound){vm = VoiceOverMode.Sounds;}
            if(vm== VoiceOverMode.Sounds)
            {
                fullfilepath = _root + "Sounds\\" + filename;
            }
            if((vm== VoiceOverMode.Human)  ||
                (vm== VoiceOverMode.HumanThanSilent)
                ||  (vm== VoiceOverMode.HumanThenTones))
            {
                fullfilepath = _root + "English\\" + filename;
            }
            return fullfilepath;
        }
        /// <summary>
        /// Blocks until the sound finishes because SND_ASYNC is not set. Unlike Play, it does not
        /// load the mode from the registry; a missing file is skipped silently.
        /// </summary>
        public static void PlayAndWait(VoiceOverTypes type, Boolean forcesounds)
        {
            if(_voiceovermode ==VoiceOverMode.Mute){return;}
            string fullfilepath = SoundFilePath(type, forcesounds);
            if(fullfilepath == null || fullfilepath.Length == 0){return;}
            if(File.Exists(fullfilepath) == false){return;}
            PlaySound(fullfilepath,IntPtr.Zero,SoundFlags.SND_FILENAME);
        }
        /// <summary>
        /// Always uses the Sounds folder copy of Notify.Wav; a missing file plays nothing.
        /// </summary>
        public static void Beep()
        {
            string fullfilepath = SoundFilePath(VoiceOverTypes.Notification,true);
            if(fullfilepath == null || fullfilepath.Length == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }
            if(File.Exists(fullfilepath) == false)
            {
                return;
            }
            PlaySound(fullfilepath,IntPtr.Zero,SoundFlags.SND_FILENAME);
        }
        /// <summary>
        /// Plays without waiting. Mute silences everything except BatteryLow, which is then taken
        /// from the Sounds folder because Mute forces sound files. LogInProgress is also skipped in
        /// Human and HumanThanSilent modes. Any exception is swallowed.
        /// </summary>
        public static void Play(VoiceOverTypes type, Boolean forcesounds)
        {
            try
            {
                if(_voiceovermode==VoiceOverMode.NotSet)
                {
                    _voiceovermode = RegistrySetting();
                }
                if(_voiceovermode==VoiceOverMode.Mute && type != VoiceOverTypes.BatteryLow){ return;}
                // Turn off autolog start sounds
                if (type == VoiceOverTypes.LogInProgress)
                {
                    if (_voiceovermode == VoiceOverMode.Human) { return; }
                    if (_voiceovermode == VoiceOverMode.HumanThanSilent) { return; }
                }
                string fullfilepath = SoundFilePath(type, forcesounds || _voiceovermode == VoiceOverMode.Mute);
                if(fullfilepath == null || fullfilepath.Length == 0){return;}
                if(File.Exists(fullfilepath) == false){return;}
                PlaySound(fullfilepath,IntPtr.Zero,SoundFlags.SND_ASYNC | SoundFlags.SND_FILENAME);
            }
            catch{}   
        }
        /// <summary>
        /// Stored in the registry as its integer value, so reordering members would change what
        /// saved settings mean; NotSet is 0.
        /// </summary>
        public enum VoiceOverMode
        {
            NotSet,
            Mute,
            Human,
            HumanThenTones,
            HumanThanSilent,
            Sounds,
        }
        /// <summary>
        /// Mute has no sound file, so SoundFilePath returns null for it.
        /// </summary>
        public enum VoiceOverTypes
        {
            Mute =0x00,
            ErrorHasOccurred = 0x01,
            Error=0x02,
            Confirmed=0x03,
            Notification=0x04,
            DataCaptured =0x05,
            LogInProgress=0x06,
            LogStopped=0x07,
            NoteCaptured=0x08,
            CameraShuttera=0x09,
            LowRefUpdate=0x0A,
            HighRefUpdated=0x0B,
            PleaseWait=0x0C,
            PleaseConfirm=0x0D,
            ReadingUpdatedNotSent=0x0E,
            Cancelled=0x0F,
            SensorCalUpdatedOnProbe=0x10,
            Erase=0x11,
            BatteryLow=0x12,
            Alarm=0x13,
            Warning=0x14,
        }

    }
    #endregion
}
