/*
 * Builds the right-click menu for one sensor reading and records a TargetData for each entry that
 * does something when clicked. CreateMenu decodes the reading string and adds two title items: the
 * probe name and the parameter name. It then adds entries chosen by the reading's state and the
 * caller's flags, followed by unit choices, tips, alarm-setting, VOC and disable entries, each
 * gated by the OEMPopUpMenuControl and PlatformCapabilities switches. Each clickable entry takes
 * the next handler from the supplied list and adds one target in the same order, so handler n and
 * GetTargetData(n) describe the same entry. The target list is rebuilt on every CreateMenu call,
 * so GetTargetData answers only for the menu built last.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;


using com.PrineRex.Utilities;
using com.PrineRex.Shared.Sensors;

namespace com.PrineRex.WolfSenseUserInterface
{
    public class ReadingMenuManager
    {
        /// <summary>
        /// Supplies the localized text for the Disable entry.
        /// </summary>
        private WolfSenseResources _generalresources = new WolfSenseResources(WolfSenseResources.ResourceSystem.General);
        private WolfSenseResources _errorresources = new WolfSenseResources(WolfSenseResources.ResourceSystem.Errors);
        /// <summary>
        /// Holds one TargetData per clickable entry, in the order the handlers were taken, so an
        /// entry's handler index is also its index here.
        /// </summary>
        private ArrayList _targetdatalist = new ArrayList();

        public ReadingMenuManager()
        {
        }

        /// <summary>
        /// Appends entries to menu and never removes items already in it. eventhandlers must hold
        /// at least one handler for each clickable entry, in menu order. Example: a stabilizing
        /// reading with alarms true and three units, where unit changes and disabling are allowed
        /// and no tips, alarm-setting or VOC entry appears, uses handlers 0 (Bypass), 1 (View
        /// Alarms), 2 to 4 (units) and 5 (Disable), and leaves six targets.
        /// </summary>
        public void CreateMenu( ArrayList eventhandlers, string readingdata, string[] units, bool unitslocked, bool alarms, ref ContextMenuStrip menu)
        {
            // Any exception ends the build without a signal to the caller: the items and targets
            // added so far remain. Examples are a handler list that is too short, an empty list,
            // or a null state string, which makes ToLower throw right after the two title items.
            try
            {
                ProbeChannelReadingDecode chandata = new ProbeChannelReadingDecode(readingdata);
                com.PrineRex.Shared.Sensors.Units unitobj = new com.PrineRex.Shared.Sensors.Units();

                Sensors sensors = new Sensors();
                // The sensor code goes into most warning, alarm, tips and VOC targets, and it
                // decides whether the VOC entry appears.
                int sensorcode = sensors.LookupSensorCode(chandata.paramname);

                // Clearing before any entry is added keeps index 0 of this list matched to handler
                // 0.
                _targetdatalist.Clear();      // Clear the targt data list (be sure to do this or is creates problems after repeated use)

                // Counts the handlers used so far; it advances exactly when a target is added,
                // which keeps handlers and targets aligned.
                int eventindex = 0;

                // Stays null until the first clickable entry, so the two title items get no click
                // handler and add no target.
                EventHandler actionhandler = null;
                // Reading entry 0 here means an empty handler list throws, and the build ends
                // through the catch, before any item is added.
                EventHandler firsthandler = (EventHandler)eventhandlers[0];

                TargetData targ;
                // 0) Add probe name choice as first item
                MenuItem tmp = new MenuItem();
                string name;
                // A non-empty serial labels the probe; otherwise the numeric id is shown, e.g.
                // probe "P1" with id 3 gives "P1 ( ID=3) ".
                if (chandata.serial != null && chandata.serial.Length > 0)
                    name = chandata.probename + " (" + chandata.serial + ") ";
                else
                    name = chandata.probename + " ( ID=" + chandata.id.ToString() + ") ";
                // Each entry is first described on a MenuItem and then copied to a
                // ToolStripMenuItem; only the ToolStripMenuItem goes into the menu, so its Enabled
                // value and Click handler are the ones that take effect.
                tmp.Text = name;
                tmp.Enabled = true;

                ToolStripItem titem = new ToolStripMenuItem(tmp.Text);
                ((ToolStripMenuItem)titem).Enabled = tmp.Enabled;
                ((ToolStripMenuItem)titem).Click += actionhandler;
                menu.Items.Add(titem);

                // 2) Add the parameter name as the second item
                tmp = new MenuItem();
                // The parameter name is also the text that was looked up to get the sensor code
                // above.
                tmp.Text = chandata.paramname; 
                tmp.Enabled = true;
                titem = new ToolStripMenuItem(tmp.Text);
                ((ToolStripMenuItem)titem).Enabled = tmp.Enabled;
                ((ToolStripMenuItem)titem).Click += actionhandler;
                menu.Items.Add(titem);

            // 4) If IAQ channel indicates stabilizing take care of that
                if (chandata.state.ToLower().CompareTo("stabilizing") == 0)
                {
                    // Reached only when the state is "stabilizing" in any letter case. The state
                    // blocks each test a different value, so at most one of them adds an entry for
                    // a reading.
                    tmp = new MenuItem();
                    tmp.Text = "Bypass Stabilization";
                    tmp.Enabled = true;
                    // Takes the next handler; the matching target is added just after, so this
                    // entry's handler index equals its position in the target list.
                    actionhandler = (EventHandler)eventhandlers[eventindex++];
                    tmp.Click += actionhandler;
                    // Channel and sensor code are 0 here, and the probe id alone identifies the
                    // target.
                    targ = new TargetData(TargetActions.BypassStabilization, 0, chandata.id, 0, null);
                    _targetdatalist.Add(targ);
                    titem = new ToolStripMenuItem(tmp.Text);
                    ((ToolStripMenuItem)titem).Enabled = tmp.Enabled;
                    ((ToolStripMenuItem)titem).Click += actionhandler;
                    menu.Items.Add(titem);
               }

                // 4.1) View Alarms
                if(alarms)
                {
                    tmp = new MenuItem();
                    tmp.Text = "View Alarms";
                    tmp.Enabled = true;
                    actionhandler = (EventHandler)eventhandlers[eventindex++];
                    tmp.Click += actionhandler;
                    // Unlike the state entries, this one depends only on the caller's alarms flag
                    // and can appear together with any state entry.
                    targ = new TargetData(TargetActions.ShowAlarms, chandata.channel, chandata.id, sensorcode,"");
                    _targetdatalist.Add(targ);
                    titem = new ToolStripMenuItem(tmp.Text);
                    ((ToolStripMenuItem)titem).Enabled = tmp.Enabled;
                    ((ToolStripMenuItem)titem).Click += actionhandler;
                    menu.Items.Add(titem);
                }

            // 5) Item to appear if callibration warning
                if (chandata.state.ToLower().CompareTo("calwarning") == 0)
                {
                    tmp = new MenuItem();
                    tmp.Text = "* Calibration Warning!";
                    tmp.Enabled = true;
                    actionhandler = (EventHandler)eventhandlers[eventindex++];
                    tmp.Click += actionhandler;
                    // E.g. parameter "CO" on probe "P1" with id 3 gives "CO on P1 (ID=3)"; the
                    // humidity, HCHO and condensation entries below build the same message.
                    string msg = chandata.paramname + " on " + chandata.probename + " (ID=" + chandata.id.ToString() + ")";
                    targ = new TargetData(TargetActions.CalibrationWarning, chandata.channel, chandata.id, sensorcode, msg);
                    _targetdatalist.Add(targ);
                    titem = new ToolStripMenuItem(tmp.Text);
                    ((ToolStripMenuItem)titem).Enabled = tmp.Enabled;
                    ((ToolStripMenuItem)titem).Click += actionhandler;
                    menu.Items.Add(titem);
                }

                // 6) Item to appear if high humidity warning
                if (chandata.state.ToLower().CompareTo("highhumidity") == 0)
                {
                    tmp = new MenuItem();
                    tmp.Text = "High Humidity Warning!";
                    tmp.Enabled = true;
                    actionhandler = (EventHandler)eventhandlers[eventindex++];
                    tmp.Click += actionhandler;
                    string msg = chandata.paramname + " on " + chandata.probename + " (ID=" + chandata.id.ToString() + ")";
                    targ = new TargetData(TargetActions.HumidityWarning, chandata.channel, chandata.id, sensorcode, msg);
                    _targetdatalist.Add(targ);
                    titem = new ToolStripMenuItem(tmp.Text);
                    ((ToolStripMenuItem)titem).Enabled = tmp.Enabled;
                    ((ToolStripMenuItem)titem).Click += actionhandler;
                    menu.Items.Add(titem);
                }

                // 7) Item to appear if HCHO_HICO (high CO) state
                if (chandata.state.ToLower().CompareTo("hcho_hico") == 0)
                {
                    tmp = new MenuItem();
                    tmp.Text = "HCHO High CO!";
                    tmp.Enabled = true;
                    actionhandler = (EventHandler)eventhandlers[eventindex++];
                    tmp.Click += actionhandler;
                    string msg = chandata.paramname + " on " + chandata.probename + " (ID=" + chandata.id.ToString() + ")";
                    targ = new TargetData(TargetActions.HCHO_HICO, chandata.channel, chandata.id, sensorcode, msg);
                    _targetdatalist.Add(targ);
                    titem = new ToolStripMenuItem(tmp.Text);
                    ((ToolStripMenuItem)titem).Enabled = tmp.Enabled;
                    ((ToolStripMenuItem)titem).Click += actionhandler;
                    menu.Items.Add(titem);
                }

                // 8) Item to appear if HCHO_LORH state
                if (chandata.state.ToLower().CompareTo("hcho_lorh") == 0)
                {
                    tmp = new MenuItem();
                    tmp.Text = "HCHO Low RH!";
                    tmp.Enabled = true;
                    actionhandler = (EventHandler)eventhandlers[eventindex++];
                    tmp.Click += actionhandler;
                    string msg = chandata.paramname + " on " + chandata.probename + " (ID=" + chandata.id.ToString() + ")";
                    targ = new TargetData(TargetActions.HCHO_LORH, chandata.channel, chandata.id, sensorcode, msg);
                    _targetdatalist.Add(targ);
                    titem = new ToolStripMenuItem(tmp.Text);
                    ((ToolStripMenuItem)titem).Enabled = tmp.Enabled;
                    ((ToolStripMenuItem)titem).Click += actionhandler;
                    menu.Items.Add(titem);
                }

                // 9) Item to appear if HCHO_NOCO state (no CO channel)
                if (chandata.state.ToLower().CompareTo("hcho_noco") == 0)
                {
                    tmp = new MenuItem();
                    tmp.Text = "HCHO missing CO!";
                    tmp.Enabled = true;
                    actionhandler = (EventHandler)eventhandlers[eventindex++];
                    tmp.Click += actionhandler;
                    string msg = chandata.paramname + " on " + chandata.probename + " (ID=" + chandata.id.ToString() + ")";
                    targ = new TargetData(TargetActions.HCHO_NOCO, chandata.channel, chandata.id, sensorcode, msg);
                    _targetdatalist.Add(targ);
                    titem = new ToolStripMenuItem(tmp.Text);
                    ((ToolStripMenuItem)titem).Enabled = tmp.Enabled;
                    ((ToolStripMenuItem)titem).Click += actionhandler;
                    menu.Items.Add(titem);
                }

                // 10) Item to appear if condenation warning
                if (chandata.state.ToLower().CompareTo("condensation") == 0)
                {
                    tmp = new MenuItem();
                    tmp.Text = "Condensation Warning!";
                    tmp.Enabled = true;
                    actionhandler = (EventHandler)eventhandlers[eventindex++];
                    tmp.Click += actionhandler;
                    string msg = chandata.paramname + " on " + chandata.probename + " (ID=" + chandata.id.ToString() + ")";
                    targ = new TargetData(TargetActions.CondensationWarning, chandata.channel, chandata.id, sensorcode, msg);
                    _targetdatalist.Add(targ);
                    titem = new ToolStripMenuItem(tmp.Text);
                    ((ToolStripMenuItem)titem).Enabled = tmp.Enabled;
                    ((ToolStripMenuItem)titem).Click += actionhandler;
                    menu.Items.Add(titem);
                }
               
            // 11) Item to appear if LowBattery
                if (chandata.state.ToLower().CompareTo("lowbattery") == 0)
                {
                    tmp = new MenuItem();
                    tmp.Text = GlobalResources.Resource.Lookup("SYSBATLOW", "Low Battery!");
                    tmp.Enabled = true;
                    actionhandler = (EventHandler)eventhandlers[eventindex++];
                    tmp.Click += actionhandler;
                    // Low and critical battery share the BatteryWarning action and the probe-name
                    // text; they differ only in the fourth value, 0 here and 9 for critical.
                    targ = new TargetData(TargetActions.BatteryWarning, 0, chandata.id, 0, chandata.probename);
                    _targetdatalist.Add(targ);
                    titem = new ToolStripMenuItem(tmp.Text);
                    ((ToolStripMenuItem)titem).Enabled = tmp.Enabled;
                    ((ToolStripMenuItem)titem).Click += actionhandler;
                    menu.Items.Add(titem);
                }

            // 12) Item to appear if Critical Battery
                if (chandata.state.ToLower().CompareTo("criticalbattery") == 0)
                {
                    tmp = new MenuItem();
                    tmp.Text = GlobalResources.Resource.Lookup("SYSBATTCRIT","Critical Battery!");
                    tmp.Enabled = true;
                    actionhandler = (EventHandler)eventhandlers[eventindex++];
                    tmp.Click += actionhandler;
                    targ = new TargetData(TargetActions.BatteryWarning, 0, chandata.id, 9, chandata.probename);
                    _targetdatalist.Add(targ);
                    titem = new ToolStripMenuItem(tmp.Text);
                    ((ToolStripMenuItem)titem).Enabled = tmp.Enabled;
                    ((ToolStripMenuItem)titem).Click += actionhandler;
                    menu.Items.Add(titem);
                }

            // 13) Add space Choice
                tmp = new MenuItem();
                tmp.Text = "-";
                // Added unconditionally; it separates the status entries above from the option
                // entries below.
                titem = new ToolStripSeparator();

                menu.Items.Add(titem);

                // 14) Choice to change units (Either selection list or a single unit item if lock is true
                if (OEMPopUpMenuControl.ChangeUnitAllowed == true)
                {
                    // With units null no unit entries are added, but the closing separator is
                    // still added whenever unit changes are allowed.
                    if (units != null)
                    {
                        for (int i = 0; i < units.Length; ++i)
                        {
                            tmp = new MenuItem();
                            tmp.Text = units[i];
                            actionhandler = (EventHandler)eventhandlers[eventindex++];
                            tmp.Click += actionhandler;
                            // Locked units are shown disabled, yet each one still takes a handler
                            // and adds a target, so alignment holds.
                            if (unitslocked)
                                tmp.Enabled = false;
                            int unitcode = unitobj.LookupUnitCode(units[i]);
                            // If the text is not recognized as given, the character with code 176
                            // is replaced by a space and the text trimmed before a second lookup;
                            // a unit still unknown keeps its negative code in the target.
                            if (unitcode < 0)
                            {
                                char ch = (char)176;
                                string unit = units[i].Replace(ch, ' ').Trim();
                                unitcode = unitobj.LookupUnitCode(unit);
                            }
                            targ = new TargetData(TargetActions.ChangeUnitTo, chandata.channel, chandata.id, unitcode, null);
                            _targetdatalist.Add(targ);
                            titem = new ToolStripMenuItem(tmp.Text);
                            ((ToolStripMenuItem)titem).Enabled = tmp.Enabled;
                            ((ToolStripMenuItem)titem).Click += actionhandler;
                            menu.Items.Add(titem);
                        }
                    }

                    // 15) line at Bottom
                    tmp = new MenuItem();
                    tmp.Text = "-";
                    titem = new ToolStripSeparator();
                    menu.Items.Add(titem);
                }

                // 16) Show Sensor Info if user level is high enough
                bool gotsomething = false;
                if (OEMPopUpMenuControl.SensorTipsAllowed == true && PlatformCapabilities.SensorTipsAllowed == true)
                {
                    tmp = new MenuItem();
                    tmp.Text = GlobalResources.Resource.MenuLookup("Sensor Tips", "TIPS");
                    actionhandler = (EventHandler)eventhandlers[eventindex++];
                    tmp.Click += actionhandler;
                    // Channel and id are -1; the target is keyed by sensor code and probe name.
                    targ = new TargetData(TargetActions.SensorTips, -1, -1, sensorcode, chandata.probename);
                    _targetdatalist.Add(targ);
                    titem = new ToolStripMenuItem(tmp.Text);
                    ((ToolStripMenuItem)titem).Enabled = tmp.Enabled;
                    ((ToolStripMenuItem)titem).Click += actionhandler;
                    menu.Items.Add(titem);
                    gotsomething = true;
                }
            
                // 17) Add alarm setting choice if platform permits
                if (OEMPopUpMenuControl.SetAlarmsAllowed == true && PlatformCapabilities.AlarmsAllowed==true)
                {
                    tmp = new MenuItem();
                    tmp.Text = "Set Alarms";
                    actionhandler = (EventHandler)eventhandlers[eventindex++];
                    tmp.Click += actionhandler;
                    targ = new TargetData(TargetActions.SetAlarms, chandata.channel, chandata.id, sensorcode, null);
                    _targetdatalist.Add(targ);
                    titem = new ToolStripMenuItem(tmp.Text);
                    ((ToolStripMenuItem)titem).Enabled = tmp.Enabled;
                    ((ToolStripMenuItem)titem).Click += actionhandler;
                    menu.Items.Add(titem);
                    gotsomething = true;
                }

                // 18) Add VOC list if PID and permitted
                if (Sensors.IsPID(sensorcode) == true && PlatformCapabilities.VOCCompoundsAllowed == true)
                {
                    // Unlike its neighbours, this entry is gated only by the sensor code passing
                    // Sensors.IsPID and by PlatformCapabilities, not by an OEMPopUpMenuControl
                    // switch.
                    tmp = new MenuItem();
                    tmp.Text = GlobalResources.Resource.MenuLookup("VOC Compounds", "VOCLIST");
                    actionhandler = (EventHandler)eventhandlers[eventindex++];
                    tmp.Click += actionhandler;
                    targ = new TargetData(TargetActions.TVOCList, -1, -1, sensorcode, null);
                    _targetdatalist.Add(targ);
                    titem = new ToolStripMenuItem(tmp.Text);
                    ((ToolStripMenuItem)titem).Enabled = tmp.Enabled;
                    ((ToolStripMenuItem)titem).Click += actionhandler;
                    menu.Items.Add(titem);
                    gotsomething = true;
                }

                if (gotsomething == true)
                {
                    tmp = new MenuItem();
                    tmp.Text = "-";
                    titem = new ToolStripSeparator();
                    menu.Items.Add(titem);
                }

                // 19) Disable if channel disable is permitted
                if (OEMPopUpMenuControl.DisableParamsAllowed == true)
                {
                    // Create the disable channel menu item
                    tmp = new MenuItem();
                    tmp.Text = _generalresources.GetString("DISABLE", "Disable");
                    actionhandler = (EventHandler)eventhandlers[eventindex++];
                    // Greyed out under the same lock as the unit entries, but it still takes a
                    // handler and adds a target.
                    if (unitslocked)
                        tmp.Enabled = false;
                    tmp.Click += actionhandler;

                    targ = new TargetData(TargetActions.Disable, chandata.channel, chandata.id, -1, null);
                    _targetdatalist.Add(targ);
                    titem = new ToolStripMenuItem(tmp.Text);
                    ((ToolStripMenuItem)titem).Enabled = tmp.Enabled;
                    ((ToolStripMenuItem)titem).Click += actionhandler;
                    menu.Items.Add(titem);
                }
             }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the target for a handler index from the last CreateMenu call, or null when the
        /// index is outside the list. For the six-target example above, 5 gives the Disable target
        /// and 6 gives null.
        /// </summary>
        public TargetData GetTargetData(int targetnum)
        {
            try
            {
                if (targetnum < 0 || targetnum >= _targetdatalist.Count)
                    return null;
                return (TargetData)_targetdatalist[targetnum];
            }
            catch { }
            return null;
        }

    }
}
