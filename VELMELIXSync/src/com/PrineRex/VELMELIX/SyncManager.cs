/*
 * Decides when the device should contact the web service. It weighs how long ago locations were
 * pushed and status was sent, the pending command count, and a registry flag that can switch all
 * of this off. ConnectToWeb combines these into one test, and the public timestamps are what the
 * timing properties measure from.
 */
using System;
using com.PrineRex.Utilities;
using VELMELIXSync.LAP_DeviceX_US;
using System.ServiceModel;
using com.PrineRex.VELMELIX.FTP;

namespace com.PrineRex.VELMELIX
{
	/// <summary>
	/// Summary description for SyncManager.
	/// </summary>
	public class SyncManager
	{
        public DateTime lastlocationpush = DateTime.MinValue;
        public DateTime laststatusupdate = DateTime.MinValue;
        public int pendingcommands = -1;
        public bool filessenttoFTP = false;

        public WolfRegistry _registry = new WolfRegistry("PrineRexLive");
        bool _remoteandliveenabled = false;

		public SyncManager()
        {
            _remoteandliveenabled = _registry.GetRegistryBool("gwlliveandremote", true);
            _refreshfromreg = 100;
        }

        /// <summary>
        /// Counts down ConnectToWeb reads before the registry flag is read again. The constructor
        /// sets it to 100, so the flag is reloaded on every 101st read.
        /// </summary>
        int _refreshfromreg = -1;

        public bool ConnectToWeb
        {
            get
            {
                if (--_refreshfromreg < 0)
                {
                    _remoteandliveenabled = _registry.GetRegistryBool("gwlliveandremote", true);
                    _refreshfromreg = 100;
                }
                return (filessenttoFTP || PushLocations || UpdateStatus);
            }
        }
        public bool PendingCommands
        {
            get
            {
                // With the flag off, this property and both timing properties report false; only
                // ConnectToWeb refreshes the flag.
                if (!_remoteandliveenabled)
                    return false;

                return (pendingcommands > 0);
            }
        }
        public bool PushLocations
        {
            get
            {
                if (!_remoteandliveenabled)
                    return false;

                // MinValue means locations were never pushed, so the first check is true. After
                // that, a push is due once more than an hour has passed.
                if (lastlocationpush == DateTime.MinValue)
                    return true;

                return ((DateTime.Now - lastlocationpush).TotalHours > 1);
            }
        }
        public void PostponeStatusUpdate()
        {
            laststatusupdate = DateTime.Now;
        }
        public bool UpdateStatus
        {
            get
            {
                if (!_remoteandliveenabled)
                    return false;
                if (laststatusupdate == DateTime.MinValue)
                    return true;

                return ((DateTime.Now - laststatusupdate).TotalMinutes >= 1);
            }
            set
            {
                // Setting true clears the timestamp so the next read reports an update as due.
                // Setting false, like PostponeStatusUpdate, restarts the one-minute wait.
                if (value == true)
                    laststatusupdate = DateTime.MinValue;
                else
                    laststatusupdate = DateTime.Now;

            }
        }
    }
}
