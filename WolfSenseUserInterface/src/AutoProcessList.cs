/*
 * Keeps the list of scheduled commands in memory, loading it from the encrypted autoprocess.sxm
 * file in the settings folder when constructed. FindCommand, the counts and the reports consider
 * only entries not yet marked Executed. Save writes back only entries still pending and scheduled
 * in the future. SaveFile and ClearFile delete the existing file before writing it again or
 * clearing the list.
 */
using System;
using System.Xml;
using System.Collections;

using


System.Windows.Forms;


using com.PrineRex.Utilities;


namespace com.PrineRex.WolfSenseUserInterface
{
   public class AutoProcessList
    {

       ArrayList _items = new ArrayList(); 
       WolfErrorLog _errorlog;



       public AutoProcessList(WolfErrorLog errorlog)
           {
           _errorlog=errorlog;
           WolfPaths wp = new WolfPaths();
           LoadList(wp.SettingsFolder + "autoprocess.sxm");
       }

        #region loadlist
       /// <summary>
       /// When SecureXML.Decrypt gives null, the list stays empty after a minor log entry. Each
       /// child node is parsed on its own, so a bad node is logged and skipped while the rest still
       /// load.
       /// </summary>
       private void LoadList(string filepath)
       {
           XmlDocument xmldoc = SecureXML.Decrypt(filepath);
           if (xmldoc == null)
           {
               _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Minor, "AutoProcess List is missing");
               return;
           }
           foreach (XmlNode node in xmldoc.DocumentElement.ChildNodes)
           {
               try
               {
                   AutoProcessCommand apc = new AutoProcessCommand(node);
                   _items.Add(apc);

               }
               catch (Exception err)
               {
                   _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Exception, "Error loading AutoProcess List", err);
               }


           }

       
       }

       #endregion


       #region findcommand

       /// <summary>
       /// Returns the first unexecuted, due command in list order, or null when none is due;
       /// callers can call again after marking it Executed to reach the next one.
       /// </summary>
       public AutoProcessCommand FindCommand()
       {
           for (int loop = 0; loop < _items.Count; loop++)
           {
               AutoProcessCommand apc = (AutoProcessCommand)_items[loop];
               if (!apc.Executed)
                   {
                   if (apc.IsTime()==true)
                       {
                       return apc;
                   }
               }
           }
           return null;
       
       
       }


       #endregion

       #region savefile
      
       
       /// <summary>
       /// Drops executed entries and also entries already past their time; for example, a command
       /// due at 9:00 that has not run is not kept by a save at 9:05.
       /// </summary>
       public void Save()
       {
           ArrayList alist = new ArrayList();
           for (int loop = 0; loop < _items.Count; loop++)
           {
               AutoProcessCommand apc=(AutoProcessCommand)(_items[loop]);
               if (!apc.Executed)
                   {
               if (apc.ExecuteAt>DateTime.Now)
                   {alist.Add(apc);}
               }
           }
           SaveFile(alist);
              
       }


      /// <summary>
      /// Writes each command as a command element holding its text. The executeat attribute uses
      /// DateString and commandid is always written, even as -1. friendlyname is written only when
      /// non-empty, matching the XML constructor, which treats it as optional.
      /// </summary>
      public  void SaveFile(ArrayList items)
       {

          string filepath=new WolfPaths().SettingsFolder+"autoprocess.sxm";

          XmlDocument xmldoc = new XmlDocument();
          XmlNode root = xmldoc.CreateElement("autoprocesses");
          xmldoc.AppendChild(root);

          for (int x = 0; x < items.Count; x++)
              {

              AutoProcessCommand cmd = (AutoProcessCommand)items[x];
              
              XmlNode cmdnode = xmldoc.CreateElement("command");
              XmlAttribute exatt = xmldoc.CreateAttribute("executeat");

              exatt.Value = cmd.DateString;
              cmdnode.Attributes.Append(exatt);

              exatt = xmldoc.CreateAttribute("commandid");
              exatt.Value = cmd.CommandID.ToString();
              cmdnode.Attributes.Append(exatt);
              
              if (cmd.FriendlyName.Length > 0)
                  {

                  exatt = xmldoc.CreateAttribute("friendlyname");
                  exatt.Value = cmd.FriendlyName;
                  cmdnode.Attributes.Append(exatt);
              }
              

            

              cmdnode.InnerText = cmd.Command;
              xmldoc.DocumentElement.AppendChild(cmdnode);

          }
          // Errors from deleting the old file, such as it being absent, are ignored before the new
          // file is encrypted in its place.
          try
          {System.IO.File.Delete(filepath);
           }
          catch
          {}

          SecureXML.Encrypt(filepath, xmldoc); 
       }

        

        
       #endregion

        #region clearfile


        public void ClearFile()
        {

            string filepath = new WolfPaths().SettingsFolder + "autoprocess.sxm";
             
            try
            {System.IO.File.Delete(filepath);
             }
            catch
            {}
            // Clears the in-memory list as well as the file, so counts and reports show nothing
            // pending afterwards.
            _items.Clear();
        }
        #endregion

        #region report
        /// <summary>
        /// Counts every unexecuted entry, including ones not yet due.
        /// </summary>
        public int NumPendingCommands()
        {
            int count = 0;
            for (int x = 0; x < _items.Count; x++)
            {
                AutoProcessCommand cmd = (AutoProcessCommand)_items[x];
                if (!cmd.Executed)
                {
                    count++;
                }
            }
            return count;
        }
        #endregion

        /// <summary>
        /// Matches logger.start as a substring, ignoring case, in any unexecuted command text.
        /// </summary>
        public bool IsLogPending()
        {
            string search = "logger.start";
            for (int x = 0; x < _items.Count; x++)
            {

                AutoProcessCommand cmd = (AutoProcessCommand)_items[x];
                if (!cmd.Executed)
                 {
                     if (cmd.Command.ToLower().IndexOf(search)>=0){
                         return true;
                     }
                }
            }
            return false;
        
        }

        #region Report

        public string AutoProcessReport()
        {
           string report = "";

           int num = NumPendingCommands();
           if (num > 0)
           {

               // A single pending command gets the singular wording.
               if (num == 1)
               {report = num.ToString() + " auto-run command is pending.";}
               else
               {report = num.ToString() + " auto-run commands are pending.";}
           }
           else
           {report = "No auto-run commands are pending.";}

           return report;
               
 
      }


        #endregion

        #region Details


        public string AutoProcessDetails()
        {
            string details = "Pending Tasks:\r\n";
            if (NumPendingCommands() > 0)
            {


                // Lists each unexecuted entry by friendly name and time; with none pending, the
                // header is replaced by a single message.
                for (int x = 0; x < _items.Count; x++)
                {
                    AutoProcessCommand cmd = (AutoProcessCommand)_items[x];
                    if (!cmd.Executed)
                    {
                        details = details + cmd.FriendlyName + " at " + StringRelated.FormatDateTime(cmd.ExecuteAt) + "\r\n";
                    }
                }
            }
            else
            {details = "No auto-run commands are pending.";}

            return details;
        }


        #endregion


        #region AddCommandUnique
       /// <summary>
       /// Compares whole command texts, ignoring case, against unexecuted entries only. Every match
       /// is replaced by apc and sets the flag. apc is appended only when nothing was replaced, so
       /// an executed entry with the same text never blocks the add.
       /// </summary>
       public void AddCommandUnique(AutoProcessCommand apc)
       {
           bool newcommand = false;
           for (int loop = 0; loop < _items.Count; loop++)
               {
               AutoProcessCommand ex_apc=(AutoProcessCommand)_items[loop];
               if (!ex_apc.Executed)
               {
                   if (ex_apc.Command.ToLower().CompareTo(apc.Command.ToLower())==0)
                       {
                       _items[loop]=apc;
                       newcommand=true;
                   }
               
               }
           }
           if (!newcommand)
               {
               _items.Add(apc);
           }


       }
        #endregion
    }
}
