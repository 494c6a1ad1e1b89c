// Stand-in for the NativeWifi wrapper of the Windows wireless LAN API that the probe's Wi-Fi
// dialog (DSIIWiFi) uses to name the network this machine is connected to. Only the members
// it and the Wi-Fi program's stand-in (stubs/PrineRexWifi) call. The interfaces are this machine's wireless network interfaces (none on a machine
// without a wireless card); the current connection's network name is read with the system's
// iwgetid tool, and an interface that is down or whose network cannot be read has no current
// connection, which throws as the Windows API does.
namespace NativeWifi
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Net.NetworkInformation;
    using System.Text;

    public class WlanClient
    {
        public IEnumerable<WlanInterface> Interfaces
        {
            get
            {
                List<WlanInterface> found = new List<WlanInterface>();
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                    {
                        found.Add(new WlanInterface(nic));
                    }
                }
                return found;
            }
        }

        public class WlanInterface
        {
            private readonly NetworkInterface nic;

            internal WlanInterface(NetworkInterface nic)
            {
                this.nic = nic;
            }

            public string InterfaceName
            {
                get { return this.nic.Name; }
            }

            public Wlan.WlanConnectionAttributes CurrentConnection
            {
                get
                {
                    string ssid = this.nic.OperationalStatus == OperationalStatus.Up ? ReadSsid(this.nic.Name) : "";
                    if (ssid.Length == 0)
                    {
                        throw new InvalidOperationException("The interface " + this.nic.Name + " is not connected.");
                    }
                    byte[] bytes = Encoding.UTF8.GetBytes(ssid);
                    Wlan.WlanConnectionAttributes attributes = new Wlan.WlanConnectionAttributes();
                    attributes.wlanAssociationAttributes.dot11Ssid = new Wlan.Dot11Ssid { SSID = bytes, SSIDLength = (uint)bytes.Length };
                    return attributes;
                }
            }

            private static string ReadSsid(string name)
            {
                try
                {
                    ProcessStartInfo start = new ProcessStartInfo("iwgetid", name + " -r") { RedirectStandardOutput = true, UseShellExecute = false };
                    using (Process iwgetid = Process.Start(start))
                    {
                        string ssid = iwgetid.StandardOutput.ReadToEnd().Trim();
                        iwgetid.WaitForExit();
                        return ssid;
                    }
                }
                catch (Exception)
                {
                    return "";
                }
            }
        }
    }
}
