// Stand-in for the PrineRexLive device web service: serves the Idevicexfer contract over SOAP 1.1
// (BasicHttpBinding) on 127.0.0.1 until Enter is pressed or the process is ended.
// Usage: DeviceXferService.exe <folder> [port (8733)] [upload: "WEB" or "host[:port]|user|pwd"]
using System;
using System.ServiceModel;
using VELMELIXSync.LAP_DeviceX_US;

namespace DeviceXferService
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			string folder = args.Length > 0 ? args[0] : "devicexfer";
			int port = args.Length > 1 ? int.Parse(args[1]) : 8733;
			string upload = args.Length > 2 ? args[2] : "WEB";
			ServiceHost host = new ServiceHost(new DeviceXfer(folder, upload));
			host.AddServiceEndpoint(typeof(Idevicexfer), new BasicHttpBinding { MaxReceivedMessageSize = 1048576 },
				"http://127.0.0.1:" + port + "/devicexfer");
			host.Open();
			Console.WriteLine("Device service on http://127.0.0.1:" + port + "/devicexfer, folder " + folder + ", uploads: " + upload);
			if (Console.ReadLine() == null)
				System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
			host.Close();
		}
	}
}
