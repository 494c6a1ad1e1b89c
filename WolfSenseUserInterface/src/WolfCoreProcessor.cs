/*
 * Connects the UI to the native core library. Commands built with Function.Encode go to GWSS_Call
 * as a BSTR; the BSTR reply is copied to a managed string, freed and wrapped in a Response, and
 * GWSS_Read pulls pending text the same way. Every native call runs under _commandlock, so only
 * one command or read is in flight at a time. SafeRead takes _readlock first, and no code takes
 * the two locks in the other order. Failures are caught, logged and shown on the status bar
 * instead of thrown. The status bar and error log may be null, and each use checks.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;


using com.PrineRex.Shared;
using com.PrineRex.Analysis;

using com.PrineRex.Utilities;
using static com.PrineRex.Utilities.GlobalResources;


namespace com.PrineRex.WolfSenseUserInterface
{
    public class WolfCoreProcessor
    {
        protected WolfBar _wolfbar;
        protected WolfErrorLog _errorlog;

        #region DLL Imports

        /// <summary>
        /// Cdecl entry point; the reply pointer comes back through ref and is released with
        /// Marshal.FreeBSTR, so it must be a BSTR from the system allocator.
        /// </summary>
        [DllImport("WolfCorePC.dll", EntryPoint = "GWSS_Call", CallingConvention = CallingConvention.Cdecl)]
        private static extern void GWSS_Call([MarshalAs(UnmanagedType.BStr)] string path, ref IntPtr p);

        [DllImport("WolfCorePC.dll", EntryPoint = "GWSS_Read", CallingConvention = CallingConvention.Cdecl)]
        private static extern void GWSS_Read(ref IntPtr p);
        #endregion



        #region Class LifeCycle

        /// <summary>
        /// Serialises every native call; SafeRead nests the read lock outside it.
        /// </summary>
        private readonly Object _commandlock = new Object();
        private readonly Object _readlock = new Object();
        
        public WolfCoreProcessor(WolfBar wolfbar, WolfErrorLog errorlog)
        {
            _wolfbar = wolfbar;

            _errorlog = errorlog;
        }

        #endregion Class LifeCycle

        /// <summary>
        /// Returns an empty string when the core hands back a null pointer or the native call
        /// throws; the early return inside the locks still releases both.
        /// </summary>
        public string SafeRead()
        {
            // Sleep(0) gives the rest of the time slice to other ready threads, both before and
            // after the native read.
            Thread.Sleep(0);
            string str = "";

            try
            {
                lock (_readlock)
                {
                    lock (_commandlock)
                    {
                        IntPtr p = new IntPtr();
                        GWSS_Read(ref p);
                        if (p == IntPtr.Zero)
                            return "";

                        str = Marshal.PtrToStringBSTR(p);
                        Marshal.FreeBSTR(p);
                    }
                }
                Thread.Sleep(0);
            }
            catch (Exception)
            {
            }
            return str;
        }

        /// <summary>
        /// Works like SafeFunctionCall but returns nothing. An OK reply shows "Ok" on the status
        /// bar and an error reply shows its own message there, while a reply that is neither leaves
        /// the status as it was.
        /// </summary>
        public void SafeFunctionCallAndUpdateStatus(string system, string method, Parameters p)
        {
            string encoded = Function.Encode(system, method, p);

            if (_errorlog != null) _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Information, "Command Sent: " + encoded);

            Thread.Sleep(0);

            string val = "";

            try
            {
                Response r;

                lock (_commandlock)
                {
                    IntPtr p1 = new IntPtr();
                    GWSS_Call(encoded, ref p1);
                    val = Marshal.PtrToStringBSTR(p1);
                    Marshal.FreeBSTR(p1);
                }

                
                Thread.Sleep(0);  

                r = new Response(val);

                if (r.IsOK && _wolfbar != null) _wolfbar.SetStatus("Ok", WolfSenseStatusBar.StatusModes.Info, true);

                if (r.IsError && _wolfbar != null) _wolfbar.SetStatus(r.ErrorMessage, WolfSenseStatusBar.StatusModes.Error, true);
            }
            catch (Exception e)
            {
                if (_wolfbar != null) _wolfbar.SetStatus(Resource.Lookup("GENERIC_ERROR", "Unable to execute function!"), WolfSenseStatusBar.StatusModes.Error, true);

                if (_errorlog != null) _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Exception, "Error Executing Function!", e);

                if (_errorlog != null) _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Information, "Error Executing Function: " + encoded, e);
            }
        }

        /// <summary>
        /// Encodes the call, then runs it. On an exception the status bar shows a generic message,
        /// the error and the encoded command are logged, and a default-constructed Response is
        /// returned.
        /// </summary>
        public Response SafeFunctionCall(string system, string method, Parameters p = null)
        {
            string encoded = Function.Encode(system, method, p);

            if (_errorlog != null) _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Information, "Command Sent: " + encoded);

            try
            {
                string val = "";

                lock (_commandlock)
                {
                    IntPtr p1 = new IntPtr();
                    GWSS_Call(encoded, ref p1);
                    val = Marshal.PtrToStringBSTR(p1);
                    Marshal.FreeBSTR(p1);
                }
                Thread.Sleep(0);

                return new Response(val);
            }
            catch (Exception e)
            {
                if (_wolfbar != null) _wolfbar.SetStatus(Resource.Lookup("GENERIC_ERROR", "Unable to execute function!"), WolfSenseStatusBar.StatusModes.Error, true);

                if (_errorlog != null) _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Exception, "Error Executing Function!", e);

                if (_errorlog != null) _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Information, "Error Executing Function: " + encoded, e);
            }

            return new Response();
        }

        /// <summary>
        /// Takes a command string that is already encoded, as ChangeUnit does for
        /// GetAllPossibleReadings; otherwise it behaves like the overload above.
        /// </summary>
        public Response SafeFunctionCall(string x)
        {
            if (_errorlog != null) _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Information, "Command Sent: " + x);

            Thread.Sleep(0);

            string val = "";

            try
            {
                lock (_commandlock)
                {
                    IntPtr p = new IntPtr();
                    GWSS_Call(x, ref p);
                    val = Marshal.PtrToStringBSTR(p);
                    Marshal.FreeBSTR(p);
                }

                Thread.Sleep(0);

                return new Response(val);
            }
            catch (Exception e)
            {
                if (_wolfbar != null) _wolfbar.SetStatus(Resource.Lookup("GENERIC_ERROR", "Unable to execute function!"), WolfSenseStatusBar.StatusModes.Error, true);

                if (_errorlog != null) _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Exception, "Error Executing Function!", e);

                if (_errorlog != null) _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Information, "Error Executing Function: " + x, e);
            }

            return new Response();
        }

        /// <summary>
        /// Logs the reply's own error text but shows only the generic message on the status bar; a
        /// reply that is not an error does nothing.
        /// </summary>
        public void GenericErrorHandler(Response r)
        {
            if (r.IsError)
            {
                if (_errorlog != null) _errorlog.Log(WolfErrorLog.ErrorMessageLevel.Error, r.ErrorMessage);
                if (_wolfbar != null) _wolfbar.SetStatus(Resource.Lookup("GENERIC_ERROR", "Unable to execute function!"), WolfSenseStatusBar.StatusModes.Error, true);
            }
        }

        public void StopWolfCoreThreads(){}

   }
}
