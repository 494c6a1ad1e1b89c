/*
 * Holds one scheduled command: when it is due, its command text, an optional friendly name, a
 * numeric id and whether it has run. It is built either from an XML command node or from values.
 * IsTime reports true once the scheduled time has passed; for example, a command due at 10:00
 * checked at 10:05 gives a span of minus five minutes.
 */
using System;
using System.Xml;
using System.Windows.Forms;

using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    public class AutoProcessCommand
    {

        private bool _executed = false;
        private DateTime _executeat=System.DateTime.MinValue;
        private string _command = "";
        private string _friendly="";

        private int _commandid=-1;

        public AutoProcessCommand(XmlNode node)
        {
            // A missing executeat attribute throws here, and AutoProcessList.LoadList catches and
            // logs that; friendlyname and commandid are optional.
            _executeat=Parser.AutoDate(node.Attributes["executeat"].Value);
            _command = node.InnerText;
            try
            {
                _friendly = node.Attributes["friendlyname"].Value;
            }
            catch
            { }
            try
            {
                // A missing or non-numeric commandid leaves the id at -1.
                _commandid=int.Parse(node.Attributes["commandid"].Value);
            }
            catch
            {_commandid=-1;}
        }

        /// <summary>
        /// Joins command and verb with a dot, so logger and start give logger.start, the text
        /// IsLogPending looks for.
        /// </summary>
        public AutoProcessCommand(System.DateTime time,string command, string verb, string friendlyname)
        {
            _command=command + "." +verb;
            _executeat=time;
            _friendly=friendlyname;
        }

        public AutoProcessCommand(System.DateTime time, string command, string friendlyname)
        {
            _command = command;
            _executeat = time;
            _friendly = friendlyname;
        }

        public bool IsTime()
        {
            System.TimeSpan sp = _executeat - System.DateTime.Now;
            if ((sp.TotalHours<24) && (System.DateTime.Now>_executeat))
            {
                return true;
            }
            return false;
        }


        public bool Executed
        {
            get {return _executed;}
            set {_executed=value;}
        }

        public DateTime ExecuteAt
        {
            get {return _executeat;}
        }

        public string DateString
        {
            get
            {
                return _executeat.ToShortDateString()+ " " +_executeat.ToShortTimeString();
            }
        }

        public string Command
        {get {return _command;}}

        public int CommandID
        {get {return _commandid;}
         set {_commandid = value;}
        }

        public string FriendlyName
        {
        get{return _friendly;}
        }


    
    }
}
