/*
 * Starts the WolfMail window in a send mode taken from the command-line arguments: Email by
 * default, or Support or SendQued when an argument contains a keyword.
 */
using System;
using System.Windows.Forms;

namespace com.PrineRex.WolfEmail
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            clsZipAndSendEmail.SendMailMode sendmode = clsZipAndSendEmail.SendMailMode.Email;

            if (args != null)
            {
                // Arguments match as case-insensitive substrings and later matches overwrite
                // earlier ones. "send" is tested after "support", so an argument such as
                // "sendsupport" gives SendQued.
                foreach (string s in args)
                {
                    if (s.ToLower().IndexOf("support") >= 0)
                    { 
                        sendmode = clsZipAndSendEmail.SendMailMode.Support;
                    }

                    if (s.ToLower().IndexOf("send") >= 0)
                    {
                        sendmode = clsZipAndSendEmail.SendMailMode.SendQued;
                    }

                }
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new WolfEmailForm(sendmode));
        }
    }
}
