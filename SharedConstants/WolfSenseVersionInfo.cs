using System;

namespace com.PrineRex.SharedConstants
{
    /// <summary>
    /// Wolfsense version information.
    /// </summary>
    public class WolfSenseVersionInfo
    {
        /// <summary>
        /// Cut off time.
        /// </summary>
        public const string cutofftime = "January 1, 2020 12:00PM";

        /// <summary>
        /// Version.
        /// </summary>
        public const string wolfsenseversion = "2025.11";

        /// <summary>
        /// Build.
        /// </summary>
        public const int wolfsenseversionbuild = 1510;

        /// <summary>
        /// Minimum command set version.
        /// </summary>
        public const double minimumcommandsetversion = 2.0;

        /// <summary>
        /// FM801 Version.
        /// </summary>
        public const string FM801DownloadVersion = "1.20";

        /// <summary>
        /// VELMELIX Version.
        /// </summary>
        public const string VELMELIX_DownloadVersion = "2.03";

        /// <summary>
        /// VELMELIX Sync Version.
        /// </summary>
        public const string VELMELIX_SyncVersion = "2.09";

        /// <summary>
        /// Live update version.
        /// </summary>
        public const string LiveUpdate_Version = "1.15";

        /// <summary>
        /// Live update unpack version.
        /// </summary>
        public const string LiveUpdateUnpack_Version = "1.07";

        /// <summary>
        /// Wifi config version.
        /// </summary>
        public const string WifiConfi_Version = "1.07";

        /// <summary>
        /// Doc updater version.
        /// </summary>
        public const string DocUpdater_Version = "1.00";

        /// <summary>
        /// Version of the WolfCameraPC companion tool. Like the other members here it is a const,
        /// so assemblies that reference it copy the value in when they are compiled. Changing it
        /// without rebuilding those assemblies leaves them reporting the old version. Keep the
        /// string format consistent with the other companion versions, for example "1.02".
        /// </summary>
        public const string WolfCameraPC_Version = "1.02";
    }
}
