// Stand-in for the maker's Wi-Fi configuration program PrineRexWifi.exe (not in the first
// commit), which the main program's system.configwifi starts: it lists this machine's wireless
// interfaces through the NativeWifi stand-in, on its output and in a message box, and closes
// when that box is closed.
using System;
using System.Text;
using System.Windows.Forms;
using NativeWifi;

namespace PrineRexWifi
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            StringBuilder text = new StringBuilder("Wireless network interfaces of this machine:");
            int count = 0;
            foreach (WlanClient.WlanInterface wlan in new WlanClient().Interfaces)
            {
                string network;
                try
                {
                    var ssid = wlan.CurrentConnection.wlanAssociationAttributes.dot11Ssid;
                    network = Encoding.UTF8.GetString(ssid.SSID, 0, (int)ssid.SSIDLength);
                }
                catch (InvalidOperationException)
                {
                    network = "not connected";
                }
                text.Append("\r\n" + wlan.InterfaceName + ": " + network);
                count++;
            }
            if (count == 0)
            {
                text.Append("\r\nnone");
            }
            Console.WriteLine(text.ToString());
            MessageBox.Show(text.ToString(), "PrineRex Wi-Fi Config 1.07");
        }
    }
}
