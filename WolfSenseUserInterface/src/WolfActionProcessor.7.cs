using System.Threading;
using System.Windows.Forms;

using com.PrineRex.Shared;


using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    public partial class WolfActionProcessor
    {

        /// <summary>
        /// Only switches which timing value the readings loop uses; the loop reads _readingtiming,
        /// so the change takes effect on its next pass.
        /// </summary>
        public void SetDiscoReadingTiming()
        {
            _readingtiming = _readingtiming_disco;
        }


        public void StartReadingsThread()
        {
            // Both flags are set before Start so the new loop sees itself as running and active
            // from its first check.
            _readingsthreadactive = true;
            _readingsthreadrunning = true;
            _readingsthread = new Thread(new ThreadStart(ReadingsThread));
            _readingsthread.Priority = ThreadPriority.Normal;
            // Background thread, so it never keeps the process alive after the main form closes.
            _readingsthread.IsBackground = true;
            _readingsthread.Start();
        }

        /// <summary>
        /// Pause and resume only flip the active flag; the thread keeps running and is not blocked
        /// or joined here.
        /// </summary>
        public void PauseReadingsThread()
        {
            _readingsthreadactive = false;
        }

        public void ResumeReadingsThread()
        {
            _readingsthreadactive = true;
        }

        /// <summary>
        /// Clears the running flag and returns at once without waiting; the loop ends only when it
        /// next checks the flag.
        /// </summary>
        public void KillReadingsThread()
        {
            _readingsthreadrunning = false;
        }

        protected enum ActionType
        {
            ShowUI,     // display ui to collect necessary variables and execute
            CheckAndExecute,    // check all the parameters are there that are needed and execute function
            Execute, // execute function with variables needed (without prompting)
            FeedbackOnly, // execute function - no feedback - i.e.. user can't see the results
            Unknown     // no idea what this action is... 
        }    

        protected enum FunctionStatus        
        {
            OK,
            ErrorDisplayed, // function failed but if so, displayed an error to the user and they are aware
            DisplayGenericError,    // function failed but have not be notified of the problem, give them one this function
            UnknownCommand,     // YOU SHOULD NEVER SEE THIS! PROGRAMMING OUGHT TO GIVE YOU A HEADS UP
            UserAbort,      // user aborted functoin OK
            InterfaceLocked, // the interface is locked currently
            ModalDialogLock, // the interface is locked currently by a modal dialog
            
            // these items do function stuff
            PrineRexLiveCommandRespondedTo,        // Function call to the prinerex main processor was successful
            
        }

        // dynamic linkage delegates
        delegate bool InvokeActionDelegate(string command);
        delegate bool InvokeActionDelegateCommandID(string command, int commandID);

        delegate bool InvokeActionDelegateParams(string system, string verb, string param1, string param2);

        public enum PowerDownModes
        {
            StandBy,
            DeepSleep,
            Reboot,
            Unknown
        }

    }
}
