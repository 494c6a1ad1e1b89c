namespace com.PrineRex.Utilities
{
	/// <summary>
	/// One command of the action processor, "system.verb.param1.param2", as
	/// WolfActionProcessor.Execute splits it on '.'. A missing parameter is left empty, and
	/// trailing empty parts are dropped.
	/// </summary>
	public class ActionCommand
	{
		private string _command;

		public ActionCommand(string system, string verb, string param1, string param2)
		{
			string[] parts = new string[] { system, verb, param1, param2 };
			int last = parts.Length - 1;
			while (last > 0 && (parts[last] == null || parts[last].Length == 0))
			{
				last--;
			}
			_command = "";
			for (int i = 0; i <= last; i++)
			{
				if (i > 0)
				{
					_command += ".";
				}
				_command += parts[i] ?? "";
			}
		}

		public string Command
		{
			get { return _command; }
		}
	}
}
