/*
 * Implements the workflow step actions and the loader for a workflow program. Each action class
 * implements IWorkFlowAction, and its Process method takes one WorkFlowData step and returns true
 * on success. Setter classes parse data.Parameters into one LoggerSettings value, and command
 * classes build a string from Action and Parameters for WolfActionProcessor.Execute. Note classes
 * derive a notes file path from the current LocationName. SetSiteName stores the registry item
 * SiteName that SetLocationName reads back, so a site name set earlier shapes later location
 * paths, and WorkFlowProgram decrypts an XML file into the ordered steps that GetStep returns by
 * index.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;

using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    public class WorkFlowFunction_SetLogInterval : IWorkFlowAction
    {
        private WolfSettings _settings;

        public WorkFlowFunction_SetLogInterval(WolfSettings settings)
        {
            _settings = settings;
        }

        public bool Process(WorkFlowData data)
        {
            try
            {
                // Int32.Parse throws on null, empty, non-numeric or out-of-range text before the
                // assignment runs, so bad input leaves the setting unchanged and the empty catch
                // turns the failure into false.
                _settings.LoggerSettings.LogIntervalTrend_Secs = Int32.Parse(data.Parameters);
                return true;
            }
            catch { }

            return false;
        }
    }


    //
    // Handles all workflow commands
    //
    public class WorkFlowFunction_Command : IWorkFlowAction
    {
        WolfActionProcessor _actionprocessor;

        public WorkFlowFunction_Command(WolfActionProcessor ap)
        {
            _actionprocessor = ap;
        }

        public bool Process(WorkFlowData data)
        {
            string fcn = data.Action;
            // Puts a dot between action and parameters only when Action lacks one: Action
            // "Log.Start" with Parameters "5" gives "Log.Start.5", and Action "Log.Start." gives
            // the same string.
            if (!fcn.EndsWith(".")) fcn = fcn + ".";
            return _actionprocessor.Execute(fcn + data.Parameters);
        }
    }

    public class WorkFlowFunction_SnapShotLog : IWorkFlowAction
    {
        WolfActionProcessor _actionprocessor;

        public WorkFlowFunction_SnapShotLog(WolfActionProcessor ap)
        {
            _actionprocessor = ap;
        }

        public bool Process(WorkFlowData data)
        {
            string fcn = data.Action;
            // Unlike WorkFlowFunction_Command, no dot is inserted here, so any separator must
            // already be part of Action or Parameters.
            return _actionprocessor.Execute(fcn + data.Parameters);
        }
    }


    public class WorkFlowFunction_SetSnapShotAverage : IWorkFlowAction
    {
        private WolfSettings _settings;

        public WorkFlowFunction_SetSnapShotAverage(WolfSettings settings)
        {
            _settings = settings;
        }

        public bool Process(WorkFlowData data)
        {
            try
            {
                // The value is parsed before it is stored, so text such as "abc" returns false and
                // AverageSnapShot_Secs keeps its old value.
                int av = Int32.Parse(data.Parameters);
                _settings.LoggerSettings.AverageSnapShot_Secs = av;
                return true;
            }
            catch { }
            return false;
        }
    }

    public class WorkFlowFunction_SetSnapShotDelay : IWorkFlowAction
    {
        private WolfSettings _settings;

        public WorkFlowFunction_SetSnapShotDelay(WolfSettings settings)
        {
            _settings = settings;
        }

        public bool Process(WorkFlowData data)
        {
            try
            {
                int delay = Int32.Parse(data.Parameters);
                _settings.LoggerSettings.DelaySnapShot_Secs = delay;
                return true;
            }
            catch { }
            return false;
        }
    }


    public class WorkFlowFunction_SetTrendLogAverage : IWorkFlowAction
    {
        private WolfSettings _settings;

        public WorkFlowFunction_SetTrendLogAverage(WolfSettings settings)
        {
            _settings = settings;
        }

        public bool Process(WorkFlowData data)
        {
            try
            {
                // Boolean.Parse accepts only "true" or "false" in any letter case, with
                // surrounding white space allowed; "1" or "yes" throws and the step returns false.
                bool av = Boolean.Parse(data.Parameters);
                _settings.LoggerSettings.LogAverageTrend = av;
                return true;
            }
            catch { }
            return false;
        }
    }

    public class WorkFlowFunction_SetAlwaysAppendSnapShot : IWorkFlowAction
    {
        private WolfSettings _settings;

        public WorkFlowFunction_SetAlwaysAppendSnapShot(WolfSettings settings)
        {
            _settings = settings;
        }

        public bool Process(WorkFlowData data)
        {
            try
            {
                bool av = bool.Parse(data.Parameters);
                _settings.LoggerSettings.AlwaysAppendSnapShot = av;
                return true;
            }
            catch { }
            return false;
        }
    }



    //
    // Uses site name if present
    //
    public class WorkFlowFunction_SetLocationName : IWorkFlowAction
    {
        private WolfSettings _settings;

        public WorkFlowFunction_SetLocationName(WolfSettings settings)
        {
            _settings = settings;
        }

        public bool Process(WorkFlowData data)
        {
            try
            {
                // Trim removes surrounding spaces before the name is checked and built into a
                // path; a null Parameters throws here and returns false.
                string loc = data.Parameters.Trim();

                // A name that fails FileRelated.IsSafeName is rejected before any path is built.
                if (!FileRelated.IsSafeName(loc)) return false;
                // ".loc" is added only when the name has no dot at all, so "North" becomes
                // "North.loc" while "North.v2" is kept as given.
                if (loc.IndexOf('.') < 0)
                    loc = loc + ".loc";

                string fPath = _settings.LoggerSettings.RootSitePath;
                // Reads the SiteName item that WorkFlowFunction_SetSiteName writes under the same
                // WolfFlow_Variables key.
                string sitename = (string)new WolfRegistry("WolfFlow_Variables").GetRegistryItem("SiteName", "");
                if (sitename.Length > 0)
                    fPath = fPath + sitename + "\\";

                // The parts are joined with no separator between RootSitePath and the site name:
                // root R, site "A" and name "North" give R + "A\" + "North.loc"; with no site name
                // the result is R + "North.loc".
                _settings.LoggerSettings.LocationName = fPath + loc;
                return true;
            }
            catch { }
            return false;
        }
    }


    public class WorkFlowFunction_SetSiteName : IWorkFlowAction
    {
        private WolfSettings _settings;

        public WorkFlowFunction_SetSiteName( )
        {
        }

        public bool Process(WorkFlowData data)
        {
            try
            {
                string loc = data.Parameters.Trim();

                if (!FileRelated.IsSafeName(loc)) return false;
                // Any dot rejects the name, so a site name never carries an extension before
                // SetLocationName appends it as a folder with a trailing backslash.
                if (loc.IndexOf('.') >= 0 ) return false;
                
                WolfRegistry w = new WolfRegistry("WolfFlow_Variables");
                w.WriteRegistryItem("SiteName",loc);

                return true;
            }
            catch { }
            return false;
        }
    }


    public class WorkFlowFunction_AddNote : IWorkFlowAction
    {
        WolfActionProcessor _actionprocessor;
        WolfSettings _settings;

        public WorkFlowFunction_AddNote(WolfActionProcessor ap, WolfSettings settings)
        {
            _settings = settings;
            _actionprocessor = ap;
        }

        public bool Process(WorkFlowData data)
        {
            string loc = _settings.LoggerSettings.LocationName;
            // The location path is passed through RemoveExt so the note file name is built from it
            // plus the extension for the requested note type.
            loc = DirectoryRelated.RemoveExt(loc);

            // The command reads "Note.Add." + type + "." + path; the same Parameters text names
            // the note type both here and in the extension lookup below.
            string fcn = "Note.Add." + data.Parameters + ".";
            string ext = Notes.GetExtension(Notes.GetNoteFromTypeName(data.Parameters));
            loc = loc + "." + ext;
            return _actionprocessor.Execute(fcn + loc);
        }
    }

    public class WorkFlowFunction_AutoTextNote : IWorkFlowAction
    {
        WolfActionProcessor _actionprocessor;
        WolfSettings _settings;

        public WorkFlowFunction_AutoTextNote(WolfActionProcessor ap, WolfSettings settings)
        {
            _settings = settings;
            _actionprocessor = ap;
        }

        public bool Process(WorkFlowData data)
        {
            // The Text note type is used no matter what Parameters holds; Parameters is the text
            // handed to AddToTextNote.
            string notesfilename = DirectoryRelated.RemoveExt(_settings.LoggerSettings.LocationName);
            string ext = Notes.GetExtension(Notes.NoteType.Text);
            
            string fcn = notesfilename + "." + ext;

            NotesEditor notesEditor = new NotesEditor(fcn, Notes.NoteType.Text, _actionprocessor.ErrorLogger);

            notesEditor.AddToTextNote(fcn, data.Parameters);

            // Returns true whenever no exception is raised; exceptions from NotesEditor are not
            // caught here and reach the caller.
            return true;
        }
    }


    /// <summary>
    /// Holds the steps of one workflow program in load order; GetStep indexes by list position, and
    /// the loader expects each step's position attribute to equal that index.
    /// </summary>
    public class WorkFlowProgram
    {
        /// <summary>
        /// XML element and attribute names read by the loader; next is used both on steps and on
        /// question entries.
        /// </summary>
        public const string xml_name = "name";
        public const string xml_step = "step";
        public const string xml_caption = "caption";
        public const string xml_position = "position";
        public const string xml_back = "back";
        public const string xml_next = "next";
        public const string xml_infoline = "infoline";
        public const string xml_instructions = "instructions";
        public const string xml_promptdata = "promptdata";
        public const string xml_action = "action";
        public const string xml_parameters = "parameters";
        public const string xml_validation = "validation";
        public const string xml_questions = "questions";
        public const string xml_prompt = "prompt";

        public string ProgramName { get { return _programname;} }
        public int ProgramCount { get { return _items.Count;} }

        private ArrayList _items = new ArrayList();
        private string _programname = "";
        //
        // Load in program from encrypted file
        //
        public WorkFlowProgram(string filename, WolfErrorLog logger)
        {
            try
            {
                XmlDocument doc = SecureXML.Decrypt(filename);
                // A missing required attribute makes Attributes[...] return null, so .Value throws
                // and the catch below stops loading.
                _programname = doc.DocumentElement.Attributes[xml_name].Value;

                // Each child of the root is read as a step and needs step, caption, position, next
                // and back attributes, with position, next and back parsing as integers.
                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    WorkFlowData data = new WorkFlowData();

                    string t = node.Attributes[xml_step].Value;
                    data.Step = WorkFlowLookUps.GetStep(t);
                    data.Caption = node.Attributes[xml_caption].Value;
                    data.Position = Int32.Parse(node.Attributes[xml_position].Value);
                    data.Next = Int32.Parse(node.Attributes[xml_next].Value);
                    data.Back = Int32.Parse(node.Attributes[xml_back].Value);

                    // These child elements are optional; a missing one leaves that WorkFlowData
                    // property as WorkFlowData set it.
                    XmlNode n = node[xml_infoline];
                    if (n != null) data.InfoLine = n.InnerText;

                    n = node[xml_instructions];
                    if (n != null) data.Instructions = n.InnerText;
                    
                    n = node[xml_promptdata];
                    if (n != null) data.PromptData = n.InnerText;

                    n = node[xml_validation];
                    if (n != null) data.Validation = n.InnerText;

                    n = node[xml_action];
                    if (n != null) data.Action = n.InnerText;

                    n = node[xml_parameters];
                    if (n != null) data.Parameters = n.InnerText;

                    n = node[xml_questions];
                    if (n != null)
                    { 
                        // Each question entry needs a prompt attribute and an integer next
                        // attribute, and entries are added in document order.
                        foreach (XmlNode nn in n.ChildNodes)
                        {
                            string prompt = nn.Attributes[xml_prompt].Value;
                            int next      = Int32.Parse(nn.Attributes[xml_next].Value);
                            data.AddQuestion(prompt, next);
                        }
                    }

                    int i = _items.Count;
                    _items.Add(data);
                    // An out-of-sequence step is logged but still kept at its list index, so
                    // GetStep(i) returns the i-th step read, not the one whose position is i.
                    if (i != data.Position)
                    {
                        logger.Log(WolfErrorLog.ErrorMessageLevel.Error, "WolfFlow program elements are not in proper sequence.");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged as critical and swallowed; steps read before it stay
                // loaded and ProgramName may still be empty, so a caller can receive a partial
                // program.
                logger.Log(WolfErrorLog.ErrorMessageLevel.Critical, "Error parsing WolfFlow program", ex);
            }
        }

        public WorkFlowData GetStep(int step)
        {
            // There is no range check here; an index outside 0 to ProgramCount - 1 makes ArrayList
            // throw ArgumentOutOfRangeException.
            return (WorkFlowData)_items[step];
        }
    }
}
