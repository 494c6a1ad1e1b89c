using System;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The outcome of a core command: done, or refused with a message. Response adds the data of
	/// the reply.
	/// </summary>
	public class WolfFunctionReply
	{
		protected bool _isok = false;
		protected string _errormessage = "";

		public bool IsOK { get { return _isok; } }

		public bool IsError { get { return !_isok; } }

		public string ErrorMessage { get { return _errormessage; } }
	}
}
