// Stand-in for the PrineRexLive device web service (contract Idevicexfer): keeps what devices
// send in a folder and hands out the commands placed there.
//   devices\<serial>.txt          registered devices: e-mail|device type|device name
//   logs\<PID>.lxx, notes\<name>  uploaded logs and notes, their chunks put back together
//   locations\<id>.xml, calibration\<id>.txt, checkins\<id>.txt, processed.txt
//   commands\<n>.cmd              commands to hand out (moved to commands\sent\ once fetched)
//   responses\<n>.rsp             the devices' answers
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
using VELMELIXSync.LAP_DeviceX_US;

namespace DeviceXferService
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public class DeviceXfer : Idevicexfer
	{
		private const int FIRSTCHUNK = 1;
		private const int LASTCHUNK = 16;
		private readonly string _folder;
		private readonly string _upload;

		/// <param name="upload">the GetFTPInfo answer: "WEB", or "host[:port]|user|pwd" of an FTP server</param>
		public DeviceXfer(string folder, string upload)
		{
			_folder = folder;
			_upload = upload;
			foreach (string sub in new[] { "devices", "logs", "notes", "locations", "calibration", "checkins", "commands", "responses" })
				Directory.CreateDirectory(Path.Combine(folder, sub));
		}

		private string PathOf(string sub, string name)
		{
			// The name is the device's own: keep only its last part.
			name = name.Substring(Math.Max(name.LastIndexOf('/'), name.LastIndexOf('\\')) + 1);
			return Path.Combine(_folder, sub, name);
		}

		public string CheckAndRegisterDevice(string useremail, string deviceSerial, string devicetype, string devicename)
		{
			if (useremail == null || useremail.IndexOf('@') <= 0)
				return "Not a valid e-mail address.";
			if (string.IsNullOrEmpty(deviceSerial))
				return "No device serial number.";
			File.WriteAllText(PathOf("devices", deviceSerial + ".txt"), useremail + "|" + devicetype + "|" + devicename);
			return "";
		}

		public bool ValidateUser(string useremail)
		{
			return Directory.GetFiles(Path.Combine(_folder, "devices"), "*.txt")
				.Any(f => File.ReadAllText(f).Split('|')[0].Equals(useremail, StringComparison.OrdinalIgnoreCase));
		}

		public string GetFTPInfo(string useremail, string deviceID)
		{
			return _upload;
		}

		/// <summary>Appends a chunk to the file; "duplicate" when a first chunk comes for a file already complete.</summary>
		private string Receive(string file, byte[] chunk, int chunktype)
		{
			string part = file + ".part";
			if ((chunktype & FIRSTCHUNK) != 0)
			{
				if (File.Exists(file))
					return "duplicate";
				File.Delete(part);
			}
			else if (!File.Exists(part))
				return "No first chunk was received.";
			using (FileStream fs = new FileStream(part, FileMode.Append))
				fs.Write(chunk, 0, chunk.Length);
			if ((chunktype & LASTCHUNK) != 0)
				File.Move(part, file);
			return "";
		}

		public string SendLogData(string useremail, string PIDIn, string readingchunk, int chunktype)
		{
			return Receive(PathOf("logs", PIDIn + ".lxx"), new UTF8Encoding(false).GetBytes(readingchunk), chunktype);
		}

		public string SendNoteData(string useremail, string PIDIn, string localname, byte[] datachunk, int chunktype)
		{
			return Receive(PathOf("notes", localname), datachunk, chunktype);
		}

		/// <summary>appenddata 0 starts the text anew, 1 adds to it.</summary>
		private bool Store(string file, int appenddata, string data)
		{
			if (appenddata == 0)
				File.WriteAllText(file, data);
			else
				File.AppendAllText(file, data);
			return true;
		}

		public bool UpdateDeviceLocations(string useremail, string deviceID, int appenddata, string locationdata)
		{
			return Store(PathOf("locations", deviceID + ".xml"), appenddata, locationdata);
		}

		public bool UpdateDeviceCalibration(string useremail, string deviceIDStr, int appenddata, string caldata)
		{
			return Store(PathOf("calibration", deviceIDStr + ".txt"), appenddata, caldata);
		}

		public bool ProcessDataForDevice(string useremail, string deviceID)
		{
			File.AppendAllText(Path.Combine(_folder, "processed.txt"), DateTime.Now.ToString("s") + " " + useremail + " " + deviceID + "\n");
			return true;
		}

		private string[] PendingCommands()
		{
			return Directory.GetFiles(Path.Combine(_folder, "commands"), "*.cmd")
				.OrderBy(f => int.Parse(Path.GetFileNameWithoutExtension(f))).ToArray();
		}

		/// <summary>Keeps the check-in and answers the number of commands waiting.</summary>
		public int DeviceCheckIn(string useremail, string deviceID, int status, int batterystatus, string latestreadings)
		{
			File.AppendAllText(PathOf("checkins", deviceID + ".txt"),
				DateTime.Now.ToString("s") + " status=" + status + " battery=" + batterystatus + " readings=" + latestreadings + "\n");
			return PendingCommands().Length;
		}

		public bool GetPendingCommand(out int commandid, out string command, string useremail, string deviceID)
		{
			commandid = 0;
			command = "";
			string[] pending = PendingCommands();
			if (pending.Length == 0)
				return false;
			commandid = int.Parse(Path.GetFileNameWithoutExtension(pending[0]));
			command = File.ReadAllText(pending[0]);
			string sent = Path.Combine(_folder, "commands", "sent");
			Directory.CreateDirectory(sent);
			File.Delete(Path.Combine(sent, Path.GetFileName(pending[0])));
			File.Move(pending[0], Path.Combine(sent, Path.GetFileName(pending[0])));
			return true;
		}

		public bool RespondToCommand(string useremail, string deviceID, int commandID, string response)
		{
			File.WriteAllText(PathOf("responses", commandID + ".rsp"), response);
			return true;
		}

		// The operations the sync program does not call.
		public bool ProcessFile(string useremail, string PID) { throw new NotSupportedException(); }
		public bool RegisterDevice(string useremail, string deviceSerial, string devicetype, string devicename) { throw new NotSupportedException(); }
		public string GetProjectListing(string useremail) { throw new NotSupportedException(); }
		public string GetFTPOutboundInfo(string useremail, string password) { throw new NotSupportedException(); }
		public bool RequestFile(string PID) { throw new NotSupportedException(); }
		public void AckFileReceipt(string PID) { throw new NotSupportedException(); }
		public string Ping() { throw new NotSupportedException(); }
		public string ProcessAlerts() { throw new NotSupportedException(); }
		public int PreparePackageFile(string useremail, string password, string PID) { throw new NotSupportedException(); }
		public byte[] GetPackage(string PID, int packagenumber) { throw new NotSupportedException(); }
	}
}
