// Stands in for VisioForge.Controls.WinForms.VideoCapture, the video capture control of the
// commercial VisioForge Video Capture SDK (not served here), with the members CameraForm
// calls. There is no camera: the control offers one capture device whose frames it draws itself
// (colour bars, a moving ball, the time and the frame number), at the chosen format's size and
// frame rate, and shows them while in preview or capture. Frame_Save writes the current frame as a
// JPEG of the quality asked. Capture writes the frames to Output_Filename as a Motion-JPEG AVI
// (MotionJpegAviWriter) whatever the output format names; a WMV profile's bit rate steers the
// JPEG quality of the recorded frames. SetLicenseKey takes the key and asks for none.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using VisioForge.Types;

namespace VisioForge.Controls.WinForms
{
	public partial class VideoCapture : Control
	{
		/// <summary>The one capture device of the stand-in.</summary>
		public const string TestDeviceName = "Test Pattern Camera";

		private static readonly Size[] TestDeviceSizes = { new Size(640, 480), new Size(320, 240), new Size(1280, 720) };

		private List<string> _formats = new List<string>();
		private readonly object _frameLock = new object();
		private Bitmap _frame;
		private Thread _worker;
		private ManualResetEvent _stopping;
		private MotionJpegAviWriter _writer;
		private int _recordQuality = 75;
		private int _rate;

		public event EventHandler<ErrorsEventArgs> OnError;

		public VideoCapture()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
		}

		public List<string> Video_CaptureDevices
		{
			get { return new List<string> { TestDeviceName }; }
		}

		public List<string> Video_Codecs
		{
			get { return new List<string> { "Motion JPEG" }; }
		}

		public List<string> WMV_Internal_Profiles()
		{
			return new List<string>
			{
				"Windows Media Video 9 for Local Network (384 kbps)",
				"Windows Media Video 9 for Local Network (768 kbps)",
				"Windows Media Video 9 for Broadband (1500 kbps)"
			};
		}

		/// <summary>The formats of the current device, as last filled by Video_CaptureDevice_Formats_Fill.</summary>
		public List<string> Video_CaptureDevice_Formats()
		{
			return new List<string>(_formats);
		}

		public void Video_CaptureDevice_Formats_Fill()
		{
			_formats = Video_CaptureDevice == TestDeviceName
				? TestDeviceSizes.Select(s => s.Width + "x" + s.Height + " RGB 24 bit").ToList()
				: new List<string>();
		}

		public void Video_Effects_Clear()
		{
			// The stand-in draws no effects: there are none to clear.
		}

		public void SetLicenseKey(string key, string user, string email)
		{
		}

		private bool Running
		{
			get { return _worker != null; }
		}

		public void Start()
		{
			if (Running)
			{
				return;
			}
			if (Video_CaptureDevice != TestDeviceName)
			{
				Error("Video capture device not found: " + Video_CaptureDevice);
				return;
			}
			Size size = FrameSize();
			if (size.IsEmpty)
			{
				Error("Video capture format not supported: " + Video_CaptureDevice_Format);
				return;
			}
			int rate = _rate = Video_CaptureDevice_FrameRate > 0 ? Video_CaptureDevice_FrameRate : 25;
			if (Mode == VFVideoCaptureMode.vcmVideoCapture)
			{
				try
				{
					_writer = new MotionJpegAviWriter(Output_Filename, size.Width, size.Height, rate);
				}
				catch (Exception ex)
				{
					Error("Cannot write " + Output_Filename + ": " + ex.Message);
					return;
				}
			}
			_stopping = new ManualResetEvent(false);
			DateTime started = DateTime.Now;
			NextFrame(size, 0, started);
			_worker = new Thread(() => Run(size, rate, started)) { IsBackground = true, Name = "VideoCapture" };
			_worker.Start();
		}

		public void Stop()
		{
			if (!Running)
			{
				return;
			}
			_stopping.Set();
			_worker.Join();
			_worker = null;
			if (_writer != null)
			{
				_writer.Dispose();
				_writer = null;
			}
			lock (_frameLock)
			{
				if (_frame != null)
				{
					_frame.Dispose();
					_frame = null;
				}
			}
			Invalidate();
		}

		/// <summary>Writes the frame on show to filename; only while video flows.</summary>
		public void Frame_Save(string filename, VFImageFormat format, int quality)
		{
			lock (_frameLock)
			{
				if (_frame == null)
				{
					Error("No video frame to save: the video is not running.");
					return;
				}
				try
				{
					File.WriteAllBytes(filename, Jpeg(_frame, quality));
				}
				catch (Exception ex)
				{
					Error("Cannot write " + filename + ": " + ex.Message);
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(BackColor);
			lock (_frameLock)
			{
				if (_frame == null)
				{
					return;
				}
				float scale = Math.Min((float)Width / _frame.Width, (float)Height / _frame.Height);
				int w = (int)(_frame.Width * scale), h = (int)(_frame.Height * scale);
				e.Graphics.DrawImage(_frame, (Width - w) / 2, (Height - h) / 2, w, h);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Stop();
			}
			base.Dispose(disposing);
		}

		private Size FrameSize()
		{
			Match m = Regex.Match(Video_CaptureDevice_Format ?? "", @"^(\d+)x(\d+) RGB 24 bit$");
			if (m.Success && _formats.Contains(Video_CaptureDevice_Format))
			{
				return new Size(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value));
			}
			if (Video_CaptureDevice_Format_UseBest || string.IsNullOrEmpty(Video_CaptureDevice_Format))
			{
				return TestDeviceSizes.OrderByDescending(s => s.Width * s.Height).First();
			}
			return Size.Empty;
		}

		private void Run(Size size, int rate, DateTime started)
		{
			Stopwatch clock = Stopwatch.StartNew();
			for (long n = 1; ; n++)
			{
				long wait = n * 1000 / rate - clock.ElapsedMilliseconds;
				if (_stopping.WaitOne((int)Math.Max(0, wait)))
				{
					return;
				}
				NextFrame(size, n, started);
			}
		}

		/// <summary>Draws frame n, records it when capturing and shows it.</summary>
		private void NextFrame(Size size, long n, DateTime started)
		{
			Bitmap frame = TestPicture(size, n, DateTime.Now, DateTime.Now - started);
			lock (_frameLock)
			{
				if (_frame != null)
				{
					_frame.Dispose();
				}
				_frame = frame;
				if (_writer != null)
				{
					Record(frame);
				}
			}
			try
			{
				if (IsHandleCreated)
				{
					BeginInvoke((MethodInvoker)Invalidate);
				}
			}
			catch (InvalidOperationException)
			{
				// the window closed meanwhile
			}
		}

		private void Record(Bitmap frame)
		{
			byte[] jpeg = Jpeg(frame, _recordQuality);
			_writer.WriteFrame(jpeg);
			// Bit-rate control: a WMV profile's rate gives each frame a byte budget.
			Match m = Regex.Match(WMV_Internal_Profile_Name ?? "", @"(\d+) kbps", RegexOptions.IgnoreCase);
			if (m.Success && WMV_Mode == VFWMVMode.vm_Internal_Profile)
			{
				int budget = int.Parse(m.Groups[1].Value) * 1000 / 8 / _rate;
				_recordQuality = jpeg.Length > budget ? Math.Max(10, _recordQuality - 5)
					: jpeg.Length < budget * 4 / 5 ? Math.Min(95, _recordQuality + 5) : _recordQuality;
			}
		}

		private static byte[] Jpeg(Bitmap frame, int quality)
		{
			ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
			EncoderParameters parameters = new EncoderParameters(1);
			parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
			using (MemoryStream ms = new MemoryStream())
			{
				frame.Save(ms, codec, parameters);
				return ms.ToArray();
			}
		}

		/// <summary>Colour bars, a ball that crosses the picture every four seconds, the time and frame number.</summary>
		private static Bitmap TestPicture(Size size, long n, DateTime now, TimeSpan running)
		{
			Bitmap bmp = new Bitmap(size.Width, size.Height, PixelFormat.Format24bppRgb);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				Color[] bars = { Color.White, Color.Yellow, Color.Cyan, Color.Lime, Color.Magenta, Color.Red, Color.Blue };
				int barWidth = (size.Width + bars.Length - 1) / bars.Length;
				for (int i = 0; i < bars.Length; i++)
				{
					using (SolidBrush b = new SolidBrush(bars[i]))
					{
						g.FillRectangle(b, i * barWidth, 0, barWidth, size.Height * 2 / 3);
					}
				}
				Rectangle strip = new Rectangle(0, size.Height * 2 / 3, size.Width, size.Height - size.Height * 2 / 3);
				using (LinearGradientBrush b = new LinearGradientBrush(strip, Color.Black, Color.White, 0f))
				{
					g.FillRectangle(b, strip);
				}
				int r = size.Height / 10;
				double along = (running.TotalSeconds % 4) / 4;
				int x = (int)(along * (size.Width + 2 * r)) - r;
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.FillEllipse(Brushes.OrangeRed, x - r, size.Height / 3 - r, 2 * r, 2 * r);
				using (Font big = new Font(FontFamily.GenericSansSerif, size.Height / 12f, FontStyle.Bold, GraphicsUnit.Pixel))
				using (Font small = new Font(FontFamily.GenericSansSerif, size.Height / 30f, GraphicsUnit.Pixel))
				{
					string time = now.ToString("HH:mm:ss.ff");
					SizeF ts = g.MeasureString(time, big);
					RectangleF box = new RectangleF((size.Width - ts.Width) / 2, size.Height * 2 / 3 - ts.Height - 4, ts.Width, ts.Height);
					g.FillRectangle(Brushes.Black, box);
					g.DrawString(time, big, Brushes.White, box.Location);
					g.DrawString(TestDeviceName + "  " + size.Width + "x" + size.Height + "  frame " + n, small, Brushes.White, 4, size.Height - small.Height - 4);
				}
			}
			return bmp;
		}

		private void Error(string message)
		{
			if (OnError != null)
			{
				OnError(this, new ErrorsEventArgs(message));
			}
		}
	}
}
