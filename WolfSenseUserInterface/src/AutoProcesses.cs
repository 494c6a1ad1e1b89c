/*
 * Owns the scheduled command list and, when commands are pending or VELMELIX sync is enabled, runs
 * a low-priority background thread over it. The thread first checks one minute after start and
 * then every 30 seconds, looping every half second in between. Each check takes at most one remote
 * command from VELMELIXSyncPolice into the list, then raises AutoProcess for due commands in turn.
 * ShutDownProcesses removes the handlers, ends the loop and can save the remaining schedule.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Threading;

using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    public class AutoProcesses
    {
        AutoProcessList _autoprocesslist;

        public AutoProcessList AutoProcessList
        {
            get{return _autoprocesslist;}
        }
        WolfErrorLog _errorlog;
        
        System.Threading.Thread _autothread;
        /// <summary>
        /// Set true before the thread starts and false by ShutDownProcesses; the loop tests it
        /// after each pass, so it stops within about one pass.
        /// </summary>
        bool _autothreadrunning;
        
        /// <summary>
        /// Stays at DateTime.MaxValue unless the thread is started, where it is set one minute
        /// ahead.
        /// </summary>
        DateTime _nextcheckat= DateTime.MaxValue;

       
        #region AutoProcesses
        
        public AutoProcesses(WolfErrorLog errorlog)
        {
            _errorlog=errorlog;
            
            try
                {

            _autoprocesslist = new AutoProcessList(_errorlog);

            
            // The auto-process text file in the log folder is deleted on every start, with any
            // error ignored.
            string path = new WolfPaths().LogFolderRoot+"wolfsense_auto_process.txt";
            try 
            {
            File.Delete(path);
            }
            catch
            {}
           


            if ( (_autoprocesslist.NumPendingCommands() > 0) || (VELMELIXSyncPolice.VELMELIX_Sync_Enabled ) )
                {
                TimeSpan interval = new TimeSpan(0, 1, 0);
                _nextcheckat = DateTime.Now + interval;
                

                _autothreadrunning=true;
                _autothread=new Thread(new ThreadStart(AutoThread));
                _autothread.Priority = System.Threading.ThreadPriority.BelowNormal;
                // A background thread does not keep the process alive on exit.
                _autothread.IsBackground=true;
                _autothread.Start();
            }
                else
                {
                
                _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Minor, "AutoProcess List is empty, thread not started."); 
            }
                }
            catch (Exception err)
                {
                _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Exception, "Error starting Auto Processes",err);
            }
        }
        #endregion


        #region Shutdown
        public void ShutDownProcesses(bool savefile)
        {

            // Removing all handlers makes later passes skip dispatch, even before the loop notices
            // the cleared flag.
            AutoProcess = null;
            _autothreadrunning= false;

            if (savefile)
            {_autoprocesslist.Save();}
           
        }
#endregion

        public event AutoProcessHandler AutoProcess;

        private void AutoThread()
        {
            VELMELIXSyncPolice gwlsync = new VELMELIXSyncPolice(_errorlog);


         
         

            do
            {





               try
                {

                
                #region receive
                if (DateTime.Now>_nextcheckat)
                    {

              



                    int cid;
                    string command = gwlsync.GetAndDeletePendingCommand(out cid);
                    // A remote command is added only when text is returned and its id is positive;
                    // it is scheduled for now under a fixed friendly name and replaces any
                    // unexecuted entry with the same text.
                    if ((command != null) && (cid > 0))
                        {
                        AutoProcessCommand AddCmd = new AutoProcessCommand(DateTime.Now,command,"PrineRexLive Command");
                        AddCmd.CommandID = cid;
                        _autoprocesslist.AddCommandUnique(AddCmd);
                    }
                    #endregion

                    #region autoprocesses
                        if (AutoProcess!=null)
                            {
                            AutoProcessCommand cmd=null;
                            do
                            {
                                cmd=_autoprocesslist.FindCommand();
                                if (cmd!=null)
                                {    
                                    // Handlers receive the command by reference and are expected
                                    // to set Executed. A command left unexecuted stops dispatch
                                    // for this check and stays due for the next one; marked
                                    // commands let FindCommand move on.
                                    AutoProcess(this, new AutoProcessArgs(ref cmd));
                                    if (!cmd.Executed)
                                        {
                                        break;
                                    
                                    }
                                }
                                

                            } while (cmd!=null);
                        
                        
                        }
                    #endregion

                    TimeSpan interval = new TimeSpan(0, 0, 30);
                    _nextcheckat = (DateTime.Now + interval);
                }

                Thread.Sleep(500);

               }
                catch(Exception err)
                    {
                    // An exception is logged and the loop carries on while _autothreadrunning
                    // stays true; _nextcheckat is not advanced, so the check is tried again on the
                    // next pass.
                    _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Exception,"Error in AutoThread",err);
                }
            }
            while (_autothreadrunning);



        }



     
        

    }
}
