using System;
using System.IO;
using System.Collections;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// WolfErrorLog is a simple method to record errors that your application encounters at run time. It is not meant to be a real time debug
	/// tool, but rather a post run analyis tool. (ie: I've platformed this so it can run on other apps, thinking of maybe
	/// using it on all future projects)
	/// </summary>
	public class WolfErrorLog
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="level">How much detail do you want the messages to record</param>
		/// <param name="filename">Name of the file to save the log to</param>
		/// <param name="system">The name of the owning process/app</param>
        public WolfErrorLog(LogMessageLevel level, string filename, string system)
		{
                // Logging never throws to the caller: every file operation below swallows its own
                // errors.
                _loglevel = level;
                _filename = filename;
                _system = system;
		}

        /// <summary>
        /// Useful if the log gets too big. 
        /// </summary>
        public void CleanUp()
        {
            try
            {
                // Assumes the file name ends in ".txt"; otherwise the backup name equals the file
                // name and the Move fails silently.
                string sb = this._filename.Replace(".txt", "_bk.txt");
                if (File.Exists(sb))
                {
                    File.Delete(sb);
                } // end if old exists
                // Only one backup is kept: the previous backup is deleted before the live log is
                // renamed to it.
                File.Move(_filename, sb);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Useful if the log gets too big. 
        /// </summary>
        public void AutoCleanUp()
        {
            try
            {
                FileInfo fi = new FileInfo(_filename);
                // Example: a 20,001-byte log is rotated, and the next write starts a new file.
                if (fi.Length > 20000)
                { // we're at about 20K or so, so rotate it
                    CleanUp();
                }
            }
            catch
            {
            }
        } // end function

		/// <summary>
		/// How much detail do you want the loggin to report (ErrorLogOnly, Debug)
		/// </summary>
		public LogMessageLevel LogLevel 
		{
			set
			{
				_loglevel = value;
			}
		}


		/// <summary>
		/// How much detail do you want the loggin to report, this time with exceptions in the text
		/// </summary>
		public void Log(ErrorMessageLevel level, string message, Exception ex)
		{
			string s = message;
			if(ex != null)
			{
				s+= ex.Message;
			} // end if exception not nulls

			// if we are debugging we want to see more details.
			if(this._loglevel == LogMessageLevel.Debug )
			{
				s+=":";
				if(ex != null)
				{
					s+=ex.StackTrace;
				} // end if 
			} // end if debugging

			if(ex != null)
			{
				// Appending a null InnerException adds nothing, so only a real inner exception
				// changes the text.
				s+=ex.InnerException;
			} // end if ex
			Log(level,s);
		} // end function


		/// <summary>
		/// Formats a message and an int agument to the log file.
		/// </summary>
		/// <param name="level"></param>
		/// <param name="message"></param>
		/// <param name="data"></param>
		public void Log(ErrorMessageLevel level, string message, int data)
		{
			string s = message + " Data= [" + data.ToString() + "]";

			// I'm not sure why you would ever want to append a value to a format string, but, if you insist....
			if( (message.Contains("{") == true) && (message.Contains("}") == true) )
			{
					try
					{
						s = String.Format(message, data);
					}
					catch (FormatException)
					{
					}
			} // end if

			Log(level,s);

		} // end fn

		/// <summary>
		/// Formats a message and a double agument to the log file.
		/// </summary>
		/// <param name="level"></param>
		/// <param name="message"></param>
		/// <param name="data"></param>
		public void Log(ErrorMessageLevel level, string message, double data)
		{
			// This overload always formats, so a message with no placeholder drops the value.
			string s;
			try
			{
				s = String.Format(message, data);
			}
			catch (FormatException)
			{
				s = message + " Data= [" + data.ToString() + "]";
			}
			Log(level,s);
		}

		/// <summary>
		/// Write a string to the file.
		/// </summary>
		/// <param name="level"></param>
		/// <param name="message"></param>
		public void Log(ErrorMessageLevel level, string message)
		{
			try
			{

			// Messages filtered out here do not count toward the cleanup counter.
			if( (level == ErrorMessageLevel.Debug) && (_loglevel == LogMessageLevel.ErrorsOnly ) )
			{
				return;
			}

			// The size check runs only once every 1001 written messages, so the file can grow
			// beyond 20,000 bytes between checks.
			_cleaner--;
			if(_cleaner <0)
			{
					AutoCleanUp();
					_cleaner = 1000;
			}

				string s = level.ToString() + ": @" + DateTime.Now.ToString("dd-MMM HH:mm:ss") + " (" + _system + ") " + message;
				s+= "\r\n";
				FileRelated.WriteTextFile(_filename,s,true);
			}

			catch
			{
			}
		} // end function



		/// <summary>
		/// Specialized method, to allow you to add timing events to your log. Developer level use only. Must be ErrorMessageLevel.Debug log power
		/// the readings show up in the context of all other messages to see what else was going on at the time of the delay
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public void StartTimingEvent(string name)
		{
			if(_loglevel != LogMessageLevel.Debug) // timing events, only get put into Debug mode logs.
				return;
			int t =  Environment.TickCount;
			if (_timinghash.Contains(name) == true)
			{
				_timinghash[name]=t;
			}
			else
			{ // not contained so this is new, add it here.
				_timinghash.Add(name,t);
			} // end if
		} // end fn
		

		/// <summary>
		/// Developer level use only. Specialized method, to calculate and display a timing event in this log.
		/// </summary>
		/// <param name="label"></param>
		/// <returns></returns>
		public void FinishTimingEvent(string label)
		{
			if(_loglevel != LogMessageLevel.Debug) // timing events, only get put into Debug mode logs.
				return;

			int time = 0;
			int timeend;
            
			timeend = System.Environment.TickCount;
			// get the last value that we calculate into the Hash
			try 
			{
				if (_timinghash.Contains(label)==true) 
				{
					// A label that was never started is logged as 0 ms.
					time = (int)_timinghash[label];
					// TickCount wraps after about 24.9 days; the int subtraction still gives the
					// right elapsed time for intervals under that length.
					time = timeend - time;
				}
			}
			catch 
			{}

			if(_loglevel == LogMessageLevel.Debug) // timing events, only get put into Debug mode logs.
			{
				string s = " (TIMING!)";
				if(time > 2000 )
				{
					s+=" >> OVER! ";
				}
				Log(ErrorMessageLevel.Debug,label + " : " + time.ToString() + s );
			}
		} // end fn

		/// <summary>
		/// Developer level use only.Specialized method, to calculate and display a timing event in this log. This time it will only be displayed if greater than 2 seconds. 
		/// This is useful for finding out when processor intensive (and likely to be UI blocking code) comes into play.
		/// </summary>
		/// <param name="label"></param>
		/// <returns></returns>
		public void FinishConditionalTimingEvent(string label)
		{
			if(_loglevel != LogMessageLevel.Debug) // timing events, only get put into Debug mode logs.
				return;

			int time = 0;
			int timeend;
			timeend = Environment.TickCount;
			// get the last value that we calculate into the Hash
			try 
			{
				if (_timinghash.Contains(label))
				{
					time = (int)_timinghash[label];
					time = timeend - time;
				}
			}
			catch 
			{}
			if(_loglevel == LogMessageLevel.Debug) // timing events, only get put into Debug mode logs.
			{
				if(time > 2000 )
				{
					string s = " (TIMING!)";
					s+=" >> OVER! ";
					Log(ErrorMessageLevel.Debug,label + " : " + time.ToString() + s );
				} // end if 
			} // end if log level
		}

		/// <summary>
		/// Defaults until the constructor assigns them.
		/// </summary>
		private LogMessageLevel _loglevel = LogMessageLevel.ErrorsOnly;
		private string _filename = "ws.txt";
		private string _system = "Unknown";
		private int _cleaner = 1000; // how often to check for a log of over the allowable size
		private Hashtable _timinghash = new Hashtable();
		/// <summary>
		/// Use this to determine how verbose the log messages will be.
		/// </summary>
		public enum LogMessageLevel
		{
			ErrorsOnly, // Errors and Fatal Only
			Debug, // full reporting, developer
			INFO_ONLY = ErrorsOnly,
			LOGMESSAGES = ErrorsOnly,
			Logging_At_Or_Above_Priority = ErrorsOnly,
			Verbose = Debug,
			VERBOSE = Debug,
			Logging_All_Levels = Debug,
		}

		/// <summary>
		/// Indicates the severity of the message
		/// </summary>
		public enum ErrorMessageLevel
		{
			// The names of one level share its value. Log writes level.ToString(), which picks one
			// of the shared names by its place in this list: the order keeps Debug, Warn, Fatal,
			// Error and Info as the names written.
			VERBOSE = 0,
			Testing = 0,
			Debug = 0,
			Programmer = 0,
			Zero = 0,
			Warn = 1,
			Warning = 1,
			Minor = 1,
			Alert = 1,
			Critical = 2,
			Emergency = 2,
			Error_Critical = 2,
			Fatal = 2,
			ERROR = 3,
			Exception = 3,
			Error = 3,
			ErrorDisplay = 3,
			Framework = 3,
			Info = 4, // messages kept at every log level
			Information = 4,
			Error_Info = 4,
			Normal = 4,
			OKAY = 4,
			MessageOnly = 4,
			Log = 4
		}
	}
}
