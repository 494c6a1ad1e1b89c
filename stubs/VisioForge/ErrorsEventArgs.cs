// Stands in for VisioForge.Types.ErrorsEventArgs of the commercial VisioForge Video Capture SDK
// (not served here): the text of an error the capture control reports through OnError.
using System;

namespace VisioForge.Types
{
	public class ErrorsEventArgs : EventArgs
	{
		public ErrorsEventArgs(string message)
		{
			Message = message;
		}

		public string Message { get; private set; }
	}
}
