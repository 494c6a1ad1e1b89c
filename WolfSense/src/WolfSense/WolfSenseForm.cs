using System;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;

using com.PrineRex.Utilities;
using com.PrineRex.WolfSenseUserInterface;

namespace com.PrineRex.WolfSense
{
    /// <summary>
    /// The main window of the laptop/desktop program. It shows the start splash first and ends
    /// unless the splash says OK; then WolfSenseMainWindow fills its two panels: the tabs
    /// (panelWindows) and the toolbar below them (panelWolfBar). The text menu comes from the
    /// mode file, keys go to the main window's accelerators, and closing runs
    /// system.applicationexit.
    /// </summary>
    public class WolfSenseForm : Form
    {
        private Panel panelWindows;
        private Panel panelWolfBar;
        private MenuStrip menuStripText;

        private WolfSenseMainWindow _mainwindow;

        /// <summary>
        /// The command of each text menu entry, by the index of its click handler.
        /// </summary>
        private ArrayList _menucommands = new ArrayList();

        public WolfSenseForm()
        {
            InitializeComponent();

            // The splash runs the start checks and the registration before this form shows;
            // the main window is built only when it says OK.
            using (WolfSenseStart.WolfSenseStart start = new WolfSenseStart.WolfSenseStart())
            {
                if (start.ShowDialog() == DialogResult.OK)
                {
                    StartMainWindow();
                }
            }
        }

        private void InitializeComponent()
        {
            panelWindows = new Panel();
            panelWolfBar = new Panel();
            menuStripText = new MenuStrip();
            SuspendLayout();

            // The toolbar holds a 40 pixel message row above its icon row.
            panelWolfBar.Dock = DockStyle.Bottom;
            panelWolfBar.Height = 120;
            panelWindows.Dock = DockStyle.Fill;

            Controls.Add(panelWindows);
            Controls.Add(panelWolfBar);
            Controls.Add(menuStripText);
            MainMenuStrip = menuStripText;

            // The panels have their final size before the main window is built: it lays out
            // its tabs and toolbar by them.
            StartPosition = FormStartPosition.Manual;
            Bounds = Screen.PrimaryScreen.WorkingArea;
            WindowState = FormWindowState.Maximized;

            Load += new EventHandler(WolfSenseForm_Load);
            Resize += new EventHandler(WolfSenseForm_Resize);
            FormClosing += new FormClosingEventHandler(WolfSenseForm_FormClosing);
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// The main window fills the panels, sized by now, and runs its threads, which call
        /// Invoke on this form: its handle comes first. So does the tabs panel's: under Mono a
        /// tab that makes its window while built (the graph draws then) and is hidden is not
        /// moved into a parent window made later.
        /// </summary>
        private void StartMainWindow()
        {
            CreateHandle();
            IntPtr tabs = panelWindows.Handle;
            _mainwindow = new WolfSenseMainWindow(this, Platform.Desktop, panelWindows, panelWolfBar);
            _mainwindow.SetMenuEvent(new ActivateMenuHandler(MainWindow_ActivateMenu));

            // The log police restarts the program while this id stands; applicationexit clears it.
            new WolfRegistry("OS").WriteRegistryItem("PID", Process.GetCurrentProcess().Id);
        }

        /// <summary>
        /// Without a main window (the splash did not say OK) the program ends here. The form
        /// closes once it has shown: under Mono a form closed while it loads breaks its showing.
        /// </summary>
        private void WolfSenseForm_Load(object sender, EventArgs e)
        {
            if (_mainwindow == null)
            {
                BeginInvoke(new MethodInvoker(Close));
            }
        }

        /// <summary>
        /// Builds the text menu: the standard one (no name), the locked one ("lock") or the one of
        /// a mode chosen from the menu.
        /// </summary>
        private void MainWindow_ActivateMenu(object sender, ActivateMenuArgs arg)
        {
            WolfConfig config = arg.menu_name == null ? new WolfConfig() : new WolfConfig(arg.menu_name);
            XmlNode menu = config.GetConfigNode(WolfConfig.ConfigNode.TextMenu);

            // AddTextMenu hands one handler to each entry with both a name and an action, and
            // stores that entry's command at the handler's index.
            _menucommands = new ArrayList();
            ArrayList targets = new ArrayList();
            foreach (XmlNode n in menu.SelectNodes("descendant-or-self::*[@name != '' and @action != '']"))
            {
                int index = targets.Count;
                targets.Add(new EventHandler(delegate(object s, EventArgs a) { _mainwindow.Execute((string)_menucommands[index]); }));
            }
            config.MenuCommands = _menucommands;
            config.MenuTargets = targets;

            menuStripText.Items.Clear();
            config.AddTextMenu(menu, menuStripText.Items);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (_mainwindow != null && _mainwindow.TryAccelerator(keyData))
            {
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void WolfSenseForm_Resize(object sender, EventArgs e)
        {
            if (_mainwindow != null && WindowState != FormWindowState.Minimized)
            {
                _mainwindow.AfterResize(panelWindows, panelWolfBar);
            }
        }

        /// <summary>
        /// Every close runs the shutdown of system.applicationexit once: that command clears
        /// OS\PID and then closes this form itself, and that close goes through.
        /// </summary>
        private void WolfSenseForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_mainwindow == null)
            {
                return;
            }
            if ((int)new WolfRegistry("OS").GetRegistryItem("PID", 0) != Process.GetCurrentProcess().Id)
            {
                return;
            }
            e.Cancel = true;
            BeginInvoke(new MethodInvoker(delegate { _mainwindow.Execute("system.applicationexit"); }));
        }
    }
}
