// Stand-in for Rebex.Net.Ftp, the paid FTP client that VELMELIXSync's FTPSync uploads with: only the
// members FTPSync calls, handing the work to the FluentFTP package.
using System;
using System.IO;
using FluentFTP;

namespace Rebex.Net
{
	public class Ftp : IDisposable
	{
		private string _host = "";
		private int _port = 21;
		private FtpClient _client = null;

		/// <summary>
		/// Takes the server's name, optionally followed by ":port" (21 when none is given).
		/// </summary>
		public void Connect(string host)
		{
			_host = host;
			int colon = host.LastIndexOf(':');
			if (colon > 0)
			{
				_port = int.Parse(host.Substring(colon + 1));
				_host = host.Substring(0, colon);
			}
		}

		public void Login(string user, string pwd)
		{
			_client = new FtpClient(_host, user, pwd, _port);
			_client.Connect();
		}

		/// <summary>
		/// Uploads the local file under the remote name in the current directory; returns the
		/// bytes sent.
		/// </summary>
		public long PutFile(string localPath, string remotePath)
		{
			if (_client.UploadFile(localPath, remotePath, FtpRemoteExists.Overwrite) != FtpStatus.Success)
				return 0;
			return new FileInfo(localPath).Length;
		}

		public void Disconnect()
		{
			if (_client != null)
				_client.Disconnect();
		}

		public void Dispose()
		{
			if (_client != null)
				_client.Dispose();
			_client = null;
		}
	}
}
