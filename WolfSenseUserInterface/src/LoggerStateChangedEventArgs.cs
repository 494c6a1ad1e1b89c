/*
 * Read-only event data telling handlers whether logging is active and which log file it uses.
 */
using System;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class LoggerStateChangedEventArgs : EventArgs
	{
		private bool _islogging;
		public bool IsLogging
		{ 
			get{ return _islogging; }
		}

		public string LogFilename 
		{
			get {return _logfilename;}
		}
		/// <summary>
		/// The constructor always overwrites this default, even with null.
		/// </summary>
		private string _logfilename = "";
		public LoggerStateChangedEventArgs(bool islogging, string logfilename)
		{
			_islogging = islogging;
			_logfilename = logfilename;
		}
	}
}
