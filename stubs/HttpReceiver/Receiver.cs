// Stand-in for the web hosts the VELMELIX sync program posts live readings to: ThingSpeak
// (api.thingspeak.com, pointed at 127.0.0.1 in /etc/hosts) and the JSON post address (a registry
// setting). A small HTTP server on 127.0.0.1 that keeps each request it is sent as
// <folder>/<n>.txt: the request line and headers, a blank line, then the body. It answers
// 200 OK with the request's number.
// Usage: HttpReceiver.exe <folder> [port (80)]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace HttpReceiver
{
	public class Receiver
	{
		private readonly TcpListener _listener;
		private readonly string _folder;
		private int _count;

		public Receiver(string folder, int port)
		{
			_folder = folder;
			Directory.CreateDirectory(folder);
			_listener = new TcpListener(IPAddress.Loopback, port);
		}

		/// <summary>Starts listening on a thread of its own.</summary>
		public Receiver Start()
		{
			_listener.Start();
			new Thread(Run) { IsBackground = true }.Start();
			return this;
		}

		public void Stop()
		{
			_listener.Stop();
		}

		private void Run()
		{
			try
			{
				while (true)
				{
					using (TcpClient client = _listener.AcceptTcpClient())
						Answer(client.GetStream());
				}
			}
			catch (SocketException)
			{
				// stopped
			}
		}

		private static string ReadLine(Stream s)
		{
			StringBuilder sb = new StringBuilder();
			int c;
			while ((c = s.ReadByte()) >= 0 && c != '\n')
				if (c != '\r')
					sb.Append((char)c);
			return sb.ToString();
		}

		private void Answer(NetworkStream s)
		{
			string request = ReadLine(s) + "\n";
			int length = 0;
			string header;
			while ((header = ReadLine(s)).Length > 0)
			{
				request += header + "\n";
				string[] nv = header.Split(new[] { ':' }, 2);
				if (nv[0].Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
					length = int.Parse(nv[1].Trim());
				if (nv[0].Trim().Equals("Expect", StringComparison.OrdinalIgnoreCase))
					s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"), 0, 25);
			}
			byte[] body = new byte[length];
			for (int read = 0; read < length; )
				read += s.Read(body, read, length - read);

			int n = Interlocked.Increment(ref _count);
			File.WriteAllBytes(Path.Combine(_folder, n + ".tmp"), Encoding.ASCII.GetBytes(request + "\n").Concat(body).ToArray());
			File.Move(Path.Combine(_folder, n + ".tmp"), Path.Combine(_folder, n + ".txt"));
			string text = n.ToString();
			byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + text.Length + "\r\nConnection: close\r\n\r\n" + text);
			s.Write(answer, 0, answer.Length);
		}

		public static void Main(string[] args)
		{
			string folder = args.Length > 0 ? args[0] : "received";
			int port = args.Length > 1 ? int.Parse(args[1]) : 80;
			new Receiver(folder, port).Start();
			Console.WriteLine("Receiving on http://127.0.0.1:" + port + "/, keeping requests in " + folder);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
