/*
 * Runs a workflow program step by step. RunWorkFlow clears the site and operator registry
 * variables and saves the settings to a temp file. It then loops from step 0, with each RunStep
 * returning the next index or -1 to stop, and reloads the saved settings at the end. RunStep
 * expands %% tokens in the step's info line and parameters, picks a handler by step type, and on
 * Next runs the named action through WorkFlowFunctionLookup. An Error result stores the step's
 * message, which makes RunWorkFlow return false.
 */
using System;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class WorkFlow
	{
		WolfSettings _settings;
		WolfActionProcessor _actionprocessor;
		WolfErrorLog _errorlog;

		string _errormessage;

		public WorkFlow(WolfActionProcessor ap,WolfSettings settings,WolfErrorLog errorlog)
		{
			_settings = settings;
			_actionprocessor = ap;
			_errorlog = errorlog;
		}
		WorkFlowProgram _program;
		public WorkFlowProgram Program
		{
			get {return _program;}
			set {_program = value;}
		}

		int _currentstep = -1;
		public WorkFlowData GetStep(int step)
		{
			try
			{
				return _program.GetStep(step);
			}
			catch{}
			return null;
		}

		/// <summary>
		/// Replaces every case-insensitive match of a lowercase token until none is left. For
		/// example, "Site %%SiteName%%" with "North" becomes "Site North".
		/// </summary>
		void ProcessVariable(ref string infoline,string replace,string data)
		{
			int scan = -1;
			do
			{
				scan = infoline.ToLower().IndexOf(replace);
				if(scan >= 0)
				{
					infoline = infoline.Remove(scan,replace.Length);
					infoline = infoline.Insert(scan,data);
				}
			}while(scan >= 0);
		}
		/// <summary>
		/// Returns the next step index, or -1 to end the run. A missing step gives null data, which
		/// throws, is logged and ends the run. An unknown step type also returns -1. The site name
		/// falls back to "Error!" when the registry has none.
		/// </summary>
		int RunStep(int step)
		{
			WorkFlowData data = null;
			string infolnsave = null;
			string parmsave = null;
			bool saved = false;
			try
			{
				data = GetStep(step);
				string infoln = data.InfoLine;
				string parm = data.Parameters;

				//save orig for restore
				infolnsave = infoln;
				parmsave = parm;
				saved = true;

				WolfRegistry re = new WolfRegistry("WolfFlow_Variables");
				string sitename = (string)re.GetRegistryItem("SiteName","Error!");
				ProcessVariable(ref infoln,"%%locationname%%",DirectoryRelated.GetLocationName(_settings.LoggerSettings.LocationName));
				ProcessVariable(ref infoln,"%%date%%",DateTime.Now.ToShortDateString());
				ProcessVariable(ref infoln,"%%time%%",DateTime.Now.ToShortTimeString());
				ProcessVariable(ref infoln,"%%sitename%%",sitename);

				ProcessVariable(ref parm,"%%locationname%%",DirectoryRelated.GetLocationName(_settings.LoggerSettings.LocationName));
				ProcessVariable(ref parm,"%%date%%",DateTime.Now.ToShortDateString());
				ProcessVariable(ref parm,"%%time%%",DateTime.Now.ToShortTimeString());
				ProcessVariable(ref parm,"%%sitename%%",sitename);

				data.InfoLine = infoln;
				data.Parameters = parm;

				IWorkFlow w = null;
				if(data.Step == WorkFlowSteps.Info)
					w = new WorkFlow_Info();
				if(data.Step == WorkFlowSteps.Question)
					w = new Workflow_Question();
				if(data.Step == WorkFlowSteps.Text)
					w = new WorkFlow_TextPrompt();
				if(data.Step == WorkFlowSteps.Action)
					w = new WorkFlowActionStep();


				if(w != null)
				{
					w.Data = data;

					WorkFlowResults wr = w.Go();

					w.Data.InfoLine = infolnsave;
					w.Data.Parameters = parmsave;


					// Again repeats this step and Back jumps to the Back index. Cancel ends the
					// run without setting an error, so RunWorkFlow still returns true.
					if(wr == WorkFlowResults.Again)
						return step;

					if(wr == WorkFlowResults.Error)
					{
						_errormessage = w.Data.ErrorMessage;
						return -1;
					}
					if(wr == WorkFlowResults.Cancel)
						return -1;
					if(wr == WorkFlowResults.Next)
					{
						if((w.Data.Action != null) && (w.Data.Action.Length > 0))
						{
							WorkFlowFunctionLookup flookup = new WorkFlowFunctionLookup(_actionprocessor,_settings);
							IWorkFlowAction act = flookup.Lookup(w.Data.Action);
							if(act != null)
							{
								// The action gets the expanded parameters; the original text is
								// put back afterwards.
								w.Data.Parameters = parm;
								//run action
								if(act.Process(w.Data))
								{
									w.Data.Parameters = parmsave;
									return w.Data.Next;
								}
								else
									_errorlog.Log(WolfErrorLog.ErrorMessageLevel.Error,"WORKFLOW Failure: " + w.Data.Action + "," + w.Data.Parameters);
								return -1;
							}
							return -1;
						}
						else
							return w.Data.Next;
					}
					if(wr == WorkFlowResults.Back)
						return w.Data.Back;
					
				}
			}
			catch(Exception except)
			{
				_errorlog.Log(WolfErrorLog.ErrorMessageLevel.Error,"Error running workflow program",except);
			}
			finally
			{
				// Puts the template text back even when the step threw, so a later run sees the %%
				// tokens again.
				if(saved && data != null)
				{
					data.InfoLine = infolnsave;
					data.Parameters = parmsave;
				}
			}
			return -1;
		}

		public string ErrorMessage
		{
			get {return _errormessage;}
		}
		/// <summary>
		/// Program must be set. An empty program returns false before any registry or settings
		/// change. The result is false only when an Error result left a message.
		/// </summary>
		public bool RunWorkFlow()
		{
			if(_program.ProgramCount == 0)
				return false;

			WolfRegistry wre = new WolfRegistry("WolfFlow_Variables");
			wre.WriteRegistryItem("SiteName","");
			wre.WriteRegistryItem("Operator","");

			string savefile = DirectoryRelated.MakeTempFile("wf_settings.xml");
			_settings.Save(savefile);

			_currentstep = 0;
			_errormessage = null;
			do
			{
				int result = RunStep(_currentstep);
				_currentstep = result;
			}while(_currentstep >= 0);
			_settings.Load(savefile);

			if(_errormessage != null)
				return false;

			return true;
		}
	}
}
