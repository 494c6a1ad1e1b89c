using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The forms share one X display and one registry store: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WolfSense.Tests
{
    /// <summary>Helpers shared by the tests.</summary>
    static class TestSupport
    {
        /// <summary>Reads a private field of a form or control.</summary>
        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        /// <summary>Calls a private event handler the way its control would.</summary>
        public static void Raise(object target, string handler)
        {
            target.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(target, new object[] { target, EventArgs.Empty });
        }

        /// <summary>
        /// Runs body on a thread of its own: under Mono, once a program's form has called
        /// Application.Exit, later modal loops of the test thread end at once.
        /// </summary>
        public static void OnOwnThread(Action body)
        {
            Exception failure = null;
            Thread ui = new Thread(() => { try { body(); } catch (Exception ex) { failure = ex; } });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ui.Join();
            if (failure != null)
            {
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
        }

        /// <summary>Lets the forms of this thread run for the given time.</summary>
        public static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>Calls a private method without arguments.</summary>
        public static object Call(object target, string method)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);
        }

        /// <summary>Every control inside c, at any depth.</summary>
        public static IEnumerable<Control> Descendants(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(Descendants(k)));
        }

        /// <summary>A new empty folder, its path ending in a separator.</summary>
        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "wolftest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir + Path.DirectorySeparatorChar;
        }

        /// <summary>The id of a process that has ended.</summary>
        public static int EndedProcessId()
        {
            Process p = Process.Start(new ProcessStartInfo("true") { UseShellExecute = false });
            p.WaitForExit();
            return p.Id;
        }

        /// <summary>
        /// Places a small program at path that, when started, writes the file path + ".ran".
        /// </summary>
        public static void PlaceMarkerProgram(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "#!/bin/sh\ntouch \"$0.ran\"\n");
            Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
        }
    }
}
