/*
 * Holds one workflow step: its type, display texts, prompt input and validation, action name and
 * parameters. It also holds the Next and Back indices that RunStep returns, which default to -1
 * and end the run. Questions are two parallel lists, the text and an integer answer, filled
 * together by AddQuestion.
 */
using System;
using System.Collections;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class WorkFlowData
	{
		WorkFlowSteps _step;
		/// <summary>
		/// Starts as null, not empty, which RunStep checks for before looking up an action.
		/// </summary>
		string _action;

		string _caption = "";
		string _infoline = "";
		string _instructions = "";
		int _position = -1;
		ArrayList _questiontext = new ArrayList();
		ArrayList _questionanswer = new ArrayList();
		string _promptdata = "";
		string _validation = "";
		string _errormessage = "";
		string _parameters = "";
		int _next = -1;
		int _back = -1;

		public WorkFlowData()
		{
		}

		public WorkFlowSteps Step
		{
			get{return _step;}
			set{_step = value;}
		}
		public string Caption
		{
			get{return _caption;}
			set{_caption = value;}
		}
		public string InfoLine
		{
			get{return _infoline;}
			set{_infoline = value;}
		}
		public string Instructions
		{
			get{return _instructions;}
			set{_instructions =value;}
		}
		public int Position
		{
			get{return _position;}
			set{_position = value;}
		}
		public void AddQuestion(string text, int answer)
		{
			_questiontext.Add(text);
			_questionanswer.Add(answer);
		}
		public string[] GetQuestions()
		{
			int size = _questiontext.Count;
			string [] retstr = new string [size];
			for(int i=0;i<size;i++)
				retstr[i] = (string)_questiontext[i];
			return retstr;
		}
		/// <summary>
		/// An index outside the answer list gives -1 instead of throwing.
		/// </summary>
		public int LookUpAnswer(int i)
		{
			try
			{
				return (int)_questionanswer[i];
			}
			catch{}
			return -1;
		}
		public string PromptData
		{
			get{return _promptdata;}
			set{_promptdata = value;}
		}

		public string Validation
		{
			get{return _validation;}
			set{_validation = value;}
		}

		public string ErrorMessage
		{
			get{return _errormessage;}
			set{_errormessage = value;}
		}
		public string Action
		{
			get {return _action;}
			set {_action=value;}
		}

		public string Parameters
		{
			get {return _parameters;}
			set {_parameters = value;}
		}
		public int Next
		{
			get {return _next;}
			set {_next = value;}
		}
		public int Back
		{
			get {return _back;}
			set {_back=value;}
		}

	}
}
