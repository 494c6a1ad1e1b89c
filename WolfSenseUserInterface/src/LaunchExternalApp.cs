/*
 * Starts helper programs that sit under the application folder and can seed default camera
 * settings in the registry. Launch maps an ExternalAppType to a relative executable path and
 * adjusts the caller's arguments for some types. It then quotes the arguments, builds the full
 * path and the working directory from WolfPaths.ApplicationFolder, and starts the process, waiting
 * for it to exit if asked. Any failure returns false, and an exception is passed to the logger if
 * one is given. StartUpAndersCameraRegistry writes camera defaults only where the registry key or
 * entry is missing, so existing values survive.
 */
using com.PrineRex.Utilities;
using System;
using System.Diagnostics;

namespace com.PrineRex.WolfSenseUserInterface
{
    class LaunchExternalApp
    {

        /// <summary>
        /// SetTime has no case in Launch, so launching it starts nothing and returns false.
        /// </summary>
        public enum ExternalAppType
        {
            Audio = 0,
            VideoCamera = 1,
            Camera = 2,
            Email = 3,
            SupportEmail = 4,
            SetTime = 5,
            VideoPlayer = 6,
            WiFiConfig = 7
        }

        /// <summary>
        /// Returns the result of Process.Start, or false for an unmapped type or any exception;
        /// with wait set, the calling thread blocks until the helper exits.
        /// </summary>
        public static bool Launch(ExternalAppType app, string arguments, bool openexisting, bool wait, WolfErrorLog logger)
        {
            try
            {

                WolfPaths paths = new WolfPaths();
                string folder = paths.ApplicationFolder;
                // Both come from ApplicationFolder: drive prefixes the executable path, and folder
                // becomes the working directory.
                string drive = paths.ApplicationFolder;
                string windowcaption = "";
                Process proc = new Process();
                string filename = "";
                switch (app)
                {
                    case ExternalAppType.WiFiConfig:
                        filename = "PrineRexWifi.exe";
                        windowcaption = "PrineRex Wi-Fi Config 1.07";
                        break;
                    case ExternalAppType.Email:
                        filename = "WolfEmailPC.exe";
                        windowcaption = "WolfMail";
                        break;
                    case ExternalAppType.SupportEmail:
                        // The caller's arguments are replaced here, so SupportEmail always passes
                        // just SUPPORT.
                        arguments = "SUPPORT";
                        filename = "WolfEmailPC.exe";
                        windowcaption = "WolfMail";
                        break;
                    case ExternalAppType.Audio:
                        filename = @"modules\audio\CSAudioModulePC.exe";
                        windowcaption = "Audio Note";
                        break;
                    case ExternalAppType.VideoCamera:
                        filename = @"modules\camera\WolfCameraPC.exe";
                        // C# concatenation treats null as empty, so a null argument becomes "
                        // /video" and still gets quoted; "abc" becomes "abc /video" and is passed
                        // as "\"abc /video\"".
                        arguments = arguments + " /video";
                        break;
                    case ExternalAppType.Camera:
                        filename = @"modules\camera\WolfCameraPC.exe";
                        arguments = arguments + " /photo";
                        break;
                    case ExternalAppType.VideoPlayer:
                        filename = @"modules\player\wolfplayerpc.exe";
                        windowcaption = "WolfPlayer";
                        break;
                }
                // An empty filename means no case matched, so control falls through to return
                // false.
                if (filename.Length > 0)
                {
                    // Only types that do not append a switch can reach here with null, and they
                    // then start with no arguments.
                    if (arguments != null)
                    {
                        // Quoted, so that the backslashes of a note path reach the helper under Mono too;
                        // the helpers join their arguments.
                        proc.StartInfo.Arguments = "\"" + arguments + "\"";
                    }
                    // Plain concatenation, so the relative module paths resolve only if
                    // ApplicationFolder ends with a separator; a process start takes this
                    // system's separator.
                    proc.StartInfo.FileName = (drive + filename).Replace('\\', System.IO.Path.DirectorySeparatorChar);
                    proc.StartInfo.WorkingDirectory = folder.Replace('\\', System.IO.Path.DirectorySeparatorChar);

                    bool result = proc.Start();
                    if (wait)
                    {
                        proc.WaitForExit();
                    }
                    return result;
                }
            }
            catch (Exception eek)
            {
                // The logger is optional; without it, failures are silent apart from the false
                // result.
                if (logger != null)
                {
                    logger.Log(WolfErrorLog.ErrorMessageLevel.Programmer, "Can not launch external app " + app.ToString(), eek);
                }
            }
            return false;
        }

        /// <summary>
        /// The parent key is created before its settings subkey. The MaxWidth entry alone decides
        /// whether both MaxWidth and MaxHeight are written. MinFPS alone decides whether the group
        /// of six values starting at MinFPS is written.
        /// </summary>
        static void StartUpAndersCameraRegistry()
        {
            if (!RegistryRelated.TestForKey("Software\\PrineRex\\WolfCamera"))
            {
                RegistryRelated.CreateKey("Software\\PrineRex\\WolfCamera");
            }
            if (!RegistryRelated.TestForKey("Software\\PrineRex\\WolfCamera\\WolfCameraSettings"))
            {
                RegistryRelated.CreateKey("Software\\PrineRex\\WolfCamera\\WolfCameraSettings");
            }
            if (!RegistryRelated.TestForEntry("Software\\PrineRex\\WolfCamera\\WolfCameraSettings", "MaxWidth"))
            {
                RegistryRelated.WriteRegistryItem("Software\\PrineRex\\WolfCamera\\WolfCameraSettings", "MaxWidth", 640);
                RegistryRelated.WriteRegistryItem("Software\\PrineRex\\WolfCamera\\WolfCameraSettings", "MaxHeight", 480);
            }
            if (!RegistryRelated.TestForEntry("Software\\PrineRex\\WolfCamera\\WolfCameraSettings", "MinFPS"))
            {
                RegistryRelated.WriteRegistryItem("Software\\PrineRex\\WolfCamera\\WolfCameraSettings", "MinFPS", 15);
                RegistryRelated.WriteRegistryItem("Software\\PrineRex\\WolfCamera\\WolfCameraSettings", "AlgComplexity", 3);
                RegistryRelated.WriteRegistryItem("Software\\PrineRex\\WolfCamera\\WolfCameraSettings", "AutoCloseAfterStop", 1);
                RegistryRelated.WriteRegistryItem("Software\\PrineRex\\WolfCamera\\WolfCameraSettings", "AutoMinimizeAfterStop", 0);

                RegistryRelated.WriteRegistryItem("Software\\PrineRex\\WolfCamera\\WolfCameraSettings", "MaxVideoTime", 20);
                RegistryRelated.WriteRegistryItem("Software\\PrineRex\\WolfCamera\\WolfCameraSettings", "VbrQuality", 50);

            }
        }
    }
}
