// Part of the stand-in for the commercial VisioForge Video Capture SDK (not served here): the
// video file the stand-in capture control records. No package served here encodes video for
// net48 without a native encoder the project would have to install besides (FFMpegCore drives
// the ffmpeg program, OpenCvSharp4 a native OpenCV), so the frames go into a plain Motion-JPEG
// AVI (RIFF: one 'MJPG' video stream, one JPEG per frame, an idx1 index) written here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace VisioForge.Controls.WinForms
{
	internal class MotionJpegAviWriter : IDisposable
	{
		private const int AVIF_HASINDEX = 0x10;
		private const int AVIIF_KEYFRAME = 0x10;

		private readonly BinaryWriter _out;
		private readonly int _width;
		private readonly int _height;
		private readonly int _rate;
		private readonly List<int[]> _index = new List<int[]>();
		private long _avihAt;
		private long _strhAt;
		private long _moviAt;
		private int _largest;

		public MotionJpegAviWriter(string filename, int width, int height, int framesPerSecond)
		{
			_width = width;
			_height = height;
			_rate = framesPerSecond;
			_out = new BinaryWriter(new FileStream(filename, FileMode.Create, FileAccess.ReadWrite));
			Tag("RIFF"); _out.Write(0); Tag("AVI ");
			Tag("LIST"); _out.Write(4 + 64 + 12 + 64 + 48); Tag("hdrl");
			Tag("avih"); _out.Write(56);
			_avihAt = _out.BaseStream.Position;
			_out.Write(1000000 / _rate); _out.Write(0); _out.Write(0); _out.Write(AVIF_HASINDEX);
			_out.Write(0); _out.Write(0); _out.Write(1); _out.Write(0);
			_out.Write(_width); _out.Write(_height); _out.Write(new byte[16]);
			Tag("LIST"); _out.Write(4 + 64 + 48); Tag("strl");
			Tag("strh"); _out.Write(56);
			_strhAt = _out.BaseStream.Position;
			Tag("vids"); Tag("MJPG"); _out.Write(0); _out.Write(0); _out.Write(0);
			_out.Write(1); _out.Write(_rate); _out.Write(0); _out.Write(0); _out.Write(0);
			_out.Write(-1); _out.Write(0);
			_out.Write((short)0); _out.Write((short)0); _out.Write((short)_width); _out.Write((short)_height);
			Tag("strf"); _out.Write(40);
			_out.Write(40); _out.Write(_width); _out.Write(_height); _out.Write((short)1); _out.Write((short)24);
			Tag("MJPG"); _out.Write(_width * _height * 3); _out.Write(new byte[16]);
			Tag("LIST"); _out.Write(0);
			_moviAt = _out.BaseStream.Position;
			Tag("movi");
		}

		public int FrameCount
		{
			get { return _index.Count; }
		}

		/// <summary>Appends one frame, a complete JPEG file.</summary>
		public void WriteFrame(byte[] jpeg)
		{
			_index.Add(new int[] { (int)(_out.BaseStream.Position - _moviAt), jpeg.Length });
			Tag("00dc"); _out.Write(jpeg.Length); _out.Write(jpeg);
			if (jpeg.Length % 2 == 1)
			{
				_out.Write((byte)0);
			}
			_largest = Math.Max(_largest, jpeg.Length);
		}

		/// <summary>Writes the index and the counts and sizes left open in the headers.</summary>
		public void Dispose()
		{
			long moviEnd = _out.BaseStream.Position;
			Tag("idx1"); _out.Write(_index.Count * 16);
			foreach (int[] entry in _index)
			{
				Tag("00dc"); _out.Write(AVIIF_KEYFRAME); _out.Write(entry[0]); _out.Write(entry[1]);
			}
			long end = _out.BaseStream.Position;
			Patch(4, (int)(end - 8));
			Patch(_moviAt - 4, (int)(moviEnd - _moviAt));
			Patch(_avihAt + 4, _largest * _rate);
			Patch(_avihAt + 16, _index.Count);
			Patch(_avihAt + 28, _largest + 8);
			Patch(_strhAt + 32, _index.Count);
			Patch(_strhAt + 36, _largest + 8);
			_out.Close();
		}

		private void Patch(long at, int value)
		{
			_out.Seek((int)at, SeekOrigin.Begin);
			_out.Write(value);
		}

		private void Tag(string fourcc)
		{
			_out.Write(Encoding.ASCII.GetBytes(fourcc));
		}
	}
}
