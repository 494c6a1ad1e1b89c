/*
 * Handles a group of user-interface commands for the partial WolfActionProcessor class: preparing
 * the probe set for the LEED and WELL test profiles, working with notes, photos, videos and field
 * forms, switching windows and opening dialogs, and running calibration. Both setup methods follow
 * one sequence. They adjust the probe search settings, push the external meter setup to the core
 * processor, query the probes and check the required sensors against what was found. Then they
 * optionally disable every channel, enable the required channels and set their units, and finally
 * check calibration. Each command method matches a verb string with CompareTo and returns a
 * FunctionStatus, and a ShowModalWolfDialog result of Retry is passed back as ModalDialogLock.
 */
using System;
using System.Windows.Forms;
using System.IO;
using com.PrineRex.Shared;
using com.PrineRex.Utilities;
using Sensors = com.PrineRex.Shared.Sensors;
using static com.PrineRex.Utilities.GlobalResources;
using static com.PrineRex.Utilities.International;
using static com.PrineRex.Utilities.Notes;
using Microsoft.Win32;
using com.PrineRex.WolfSenseUserInterface;

namespace com.PrineRex.WolfSenseUserInterface {
    public partial class WolfActionProcessor {

		#region Setup LEED & WELL
		/// <summary>
		/// Prepares the probes for a LEED test. It returns UnknownCommand when external probes are
		/// not allowed on this platform. It returns OK early when helperonly is set, and OK again
		/// when every step passes. It returns UserAbort when the user declines either continue
		/// prompt, and ErrorDisplayed when no probes are found, the readings query fails or the
		/// calibration check fails. PID, CO, formaldehyde and PM10 are always required. O3 and
		/// PM2.5 are required and enabled only when the user answers Yes to the non-attainment
		/// question.
		/// </summary>
		private FunctionStatus SetUpLEED(bool removeunwanted, bool helperonly) {
            if (!PlatformCapabilities.ExternalProbesAllowed) {
                return FunctionStatus.UnknownCommand;
            }

            //This is the earliest point we could intervene: so we check and at the last minute change the search type to external probes.
            if (_wolfsettings.ProbeSettings.SearchExternalProbes != (int)Probes.SearchExternalProbes.ExternalProbesNoAutoConfig) {
                if (_wolfsettings.ProbeSettings.SearchExternalProbes != (int)Probes.SearchExternalProbes.ExternalProbes) {
                    _wolfsettings.ProbeSettings.SearchExternalProbes = (int)Probes.SearchExternalProbes.ExternalProbesNoAutoConfig;
                }
            }
            _wolfsettings.ProbeSettings.SearchHCHOProbes = (int)Probes.SearchHCHOProbes.AutoConfigineFM801;  //SEARCH_HCHO_FM801_AUTOCONFIGProbe PROBE (DEFAULT)

            Parameters paramlist = new Parameters();
            // The particle counter type is read from the setting only after the adjustment above,
            // so this order of steps must be kept.
            paramlist.Add("particlecountertype", _wolfsettings.ProbeSettings.SearchExternalProbes);
            paramlist.Add("hchometertype", 10);
            Response response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "setupexternalmeters", paramlist);
            // With helperonly, only the search settings and the meter setup call take effect. No
            // probe checks, prompts, channel changes or calibration check follow.
            if (helperonly) {
                return FunctionStatus.OK;
            }

            String encodedfunctioncall = com.PrineRex.Utilities.Function.Encode("Probe", "GetStatus", null);
            response = _wolfcoreprocessor.SafeFunctionCall(encodedfunctioncall);
            // If GetStatus itself fails, the zero-probe check is skipped and the method goes on to
            // the readings query, which has its own failure return.
            if (response.IsOK) {
                ProbeStatusDecode probestatus = new com.PrineRex.Utilities.ProbeStatusDecode(response.StructuredData);
                if (probestatus.NumProbes == 0)  {
                    _wolfbar.SetErrorMessage(Resource.Lookup(GenericMessage.NoProbesFound));
                    return FunctionStatus.ErrorDisplayed;
                }
            }
            //Step 1 - Read possible parameters
            response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "GetAllPossibleReadings", null);
            if (!response.IsOK) {
                _wolfbar.SetErrorMessage("Unable to get information from probes.");
                //Step 2 - Cross-Reference The Data Available - Display a Dialog if Something is Missing
                return FunctionStatus.ErrorDisplayed;
            }
            ProbeChannelsDecode decodeingredients = new ProbeChannelsDecode(response.StructuredData, true);
            // An empty ProbeNames array is treated the same as a probe count of zero from
            // GetStatus.
            if (decodeingredients.ProbeNames.Length == 0) {
                _wolfbar.SetErrorMessage(Resource.Lookup(GenericMessage.NoProbesFound));
                return FunctionStatus.ErrorDisplayed;
            }
            
            // ids, channels and names are used as parallel arrays: index cnt in each one describes
            // the same probe channel, and every later call sends ids[cnt] together with
            // channels[cnt].
            int[] ids = decodeingredients.Ids;
            int[] channels = decodeingredients.Channels;
            int[] names = decodeingredients.SensorNums;

            Boolean pidpresent = false, copresent=false, o3present = false, formPresent = false, pm25present=false, pm10present = false;
						
			// Ends as the index of the last PID channel whose probe id is not WolfPID. It stays -1
			// when there is no PID or when every PID channel belongs to WolfPID. Example: PID
			// channels at index 1 (WolfPID) and index 4 (another probe) give 4, so only index 4 is
			// enabled in Step 4.
			int selectedpidptr = -1;
            for (int cnt = 0; cnt <names.Length; cnt++) {
                
                if (Sensors.Sensors.IsPID(names[cnt])) {
                    pidpresent = true;
                    if (ids[cnt] != (int)Probes.InternalIds.WolfPID) { selectedpidptr = cnt; }
                }
                if (names[cnt] == (int)Sensors.Sensors.ParamOut.Carbon_Monoxide) { copresent = true; }
                if (names[cnt] == (int)Sensors.Sensors.ParamOut.Ozone) { o3present = true; }                

                if (names[cnt] == (int)Sensors.Sensors.ParamOut.FM801_Formaldehyde) { formPresent = true; }
                if (names[cnt] == (int)Sensors.Sensors.ParamOut.External_Particle_Counter) { pm10present = true; }
                if (names[cnt] == (int)Sensors.Sensors.ParamOut.External_Particle_Counter_PM_2_5) { pm25present = true; }

            }
            // The answer is asked once and then steers both the missing-sensor check and the
            // enabling loop, turning on the O3 and PM2.5 requirements.
            Boolean outdoorsection = false;
            if (DialogResult.Yes == WolfMessageBox.DisplayMessage(_mainform, "Is this test being conducted in an EPA non-attainment area?", "EPA non-attainment Area", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo)) {
                outdoorsection = true;
            }

            // The prompt appears only when a required sensor type is absent. O3 and PM2.5 count as
            // absent only when outdoorsection is true.
            if (!pidpresent || !copresent || !formPresent || !pm10present || (outdoorsection && (!pm25present || !o3present)))  {
                string missing = "";
                if (!pidpresent) { missing += "PID VOC Sensor, "; }                               
                if (!copresent) {missing+=  "CO Sensor, "; }  
                if (outdoorsection && !o3present) { missing += "O3 Sensor, "; }                
                if (!formPresent) { missing += "FM-801 Formaldehyde Meter, "; }
                if (!pm10present) { missing += "PM10 (Particle Counter/ Particulate Meter), "; }
                if (outdoorsection && !pm25present) { missing += "PM2.5 (Particle Counter/ Particulate Meter), "; }

                // Each entry ends in ", ". Example: "CO Sensor, O3 Sensor, " trims to "CO Sensor,
                // O3 Sensor," and then loses the final comma to read "CO Sensor, O3 Sensor".
                missing = missing.Trim();
                if (missing.EndsWith(",")) {
                    missing = missing.Substring(0, missing.Length - 1);
                }
                DialogResult userSaysContinue = WolfMessageBox.DisplayMessage(_mainform, "Not all parameters required by LEED are available. You are missing: " + missing + ". Is everything hooked up correctly?\r\n\r\nWould you like to continue with the LEED testing?", "Missing Parameters", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo);
                // Any answer other than Yes aborts before any channel is disabled or enabled, so
                // the probe configuration is left untouched.
                if (userSaysContinue != DialogResult.Yes) {
                    return FunctionStatus.UserAbort;
                }
            }

            int failcount, unittype;
            
            // This disables every listed channel, not only the unwanted ones. The enabling loop
            // below then turns the required channels back on, so this step must run first. Errors
            // from DisableChannel are not added to failcount.
            if (removeunwanted){
                //Step 3 - Disable Unwanted Probe Parameters
                for (int cnt = 0; cnt < ids.Length; cnt++) {
                    paramlist = new Parameters();
                    paramlist.Add("probeid", ids[cnt].ToString());
                    paramlist.Add("channel", channels[cnt].ToString());

                    response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "DisableChannel", paramlist);
                }
            }
            //Step 4 - Set Units and Enable Good Probe Parameters
            failcount = 0;

            // Each matching channel gets EnableChannel and then ChangeUnit. Every response that is
            // an error adds one to failcount, so a single channel can add up to two.
            for (int cnt = 0; cnt < names.Length; cnt++) {
                if (Sensors.Sensors.IsPID(names[cnt])) {
                    // When a PID other than WolfPID exists, only that one channel is enabled. When
                    // selectedpidptr is -1, every PID channel found is enabled.
                    if (cnt == selectedpidptr || selectedpidptr <0) {
                        paramlist = new Parameters();
                        paramlist.Add("probeid", ids[cnt].ToString());
                        paramlist.Add("channel", channels[cnt].ToString());
                        response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "EnableChannel", paramlist);
                        if (response.IsError) { failcount++; }

                        // The same Parameters list is reused, so ChangeUnit receives probeid and
                        // channel as well as the unit that is added here. PID readings are set to
                        // ug_m3.
                        unittype = (int)SensorUnits.UnitsOut.ug_m3;
                        paramlist.Add("unit", unittype.ToString());
                        response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "ChangeUnit", paramlist);
                        if (response.IsError) { failcount++; }
                    }
                }

                if (names[cnt] == (int)Sensors.Sensors.ParamOut.Carbon_Monoxide) {
                    paramlist = new Parameters();
					paramlist.Add("probeid",ids[cnt].ToString());
					paramlist.Add("channel",channels[cnt].ToString());
					response = this.WolfCoreProcessor.SafeFunctionCall("Probe","EnableChannel",paramlist);
                    if (response.IsError) { failcount++; }

					// CO is set to ppm.
					unittype = (int)SensorUnits.UnitsOut.ppm;
					paramlist.Add("unit", unittype.ToString());
					response = this.WolfCoreProcessor.SafeFunctionCall("Probe","ChangeUnit",paramlist);
                    if (response.IsError) { failcount++; }
                }

                // Ozone channels are matched here with Sensors.IsOzone, while the presence check
                // above compared against ParamOut.Ozone. In LEED they are enabled only for the
                // outdoor case and are set to ppm.
                if (outdoorsection && Sensors.Sensors.IsOzone(names[cnt])) {
                    paramlist = new Parameters();
                    paramlist.Add("probeid", ids[cnt].ToString());
                    paramlist.Add("channel", channels[cnt].ToString());
                    response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "EnableChannel", paramlist);
                    if (response.IsError) { failcount++; }

                    unittype = (int)SensorUnits.UnitsOut.ppm;
                    paramlist.Add("unit", unittype.ToString());
                    response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "ChangeUnit", paramlist);
                    if (response.IsError) { failcount++; }
                }
				// The FM-801 formaldehyde channel is set to ppb.
				if (names[cnt] == (int)Sensors.Sensors.ParamOut.FM801_Formaldehyde) {
                    paramlist = new Parameters();
                    paramlist.Add("probeid", ids[cnt].ToString());
                    paramlist.Add("channel", channels[cnt].ToString());
                    response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "EnableChannel", paramlist);
                    if (response.IsError) { failcount++; }

                    unittype = (int)SensorUnits.UnitsOut.ppb;
                    paramlist.Add("unit", unittype.ToString());
                    response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "ChangeUnit", paramlist);
                    if (response.IsError) { failcount++; }
                }
				// The PM10 particle counter channel is set to ug_m3.
				if (names[cnt] == (int)Sensors.Sensors.ParamOut.External_Particle_Counter) {
                    paramlist = new Parameters();
                    paramlist.Add("probeid", ids[cnt].ToString());
                    paramlist.Add("channel", channels[cnt].ToString());
                    response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "EnableChannel", paramlist);
                    if (response.IsError) { failcount++; }

                    unittype = (int)SensorUnits.UnitsOut.ug_m3;
                    paramlist.Add("unit", unittype.ToString());
                    response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "ChangeUnit", paramlist);
                    if (response.IsError) { failcount++; }
                }
                // PM2.5 is enabled only for the outdoor case, in ug_m3.
                if (outdoorsection && names[cnt] == (int)Sensors.Sensors.ParamOut.External_Particle_Counter_PM_2_5) {
                    paramlist = new Parameters();
                    paramlist.Add("probeid", ids[cnt].ToString());
                    paramlist.Add("channel", channels[cnt].ToString());
                    response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "EnableChannel", paramlist);
                    if (response.IsError) { failcount++; }

                    unittype = (int)SensorUnits.UnitsOut.ug_m3;
                    paramlist.Add("unit", unittype.ToString());
                    response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "ChangeUnit", paramlist);
                    if (response.IsError) { failcount++; }
                }
            }

            // A second chance to back out, once the channel changes have already been sent.
            // Declining returns UserAbort, but the probes keep whatever state those calls left
            // them in.
            if (failcount > 0) {
                DialogResult userSaysContinue = WolfMessageBox.DisplayMessage(_mainform, "There were errors setting units and enabling parameters. Would you like to continue with the LEED testing?", "Missing Parameters", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo);
                if (userSaysContinue != DialogResult.Yes) {
                    return FunctionStatus.UserAbort;
                }
            }

            string s;
            // The calibration check is the last gate. A false result returns ErrorDisplayed even
            // though channels and units have already been changed.
            if (!_loggercontrol.CheckCalibration(true, out s)) {
                return FunctionStatus.ErrorDisplayed;
            }

            return FunctionStatus.OK;

        }

        /// <summary>
        /// Prepares the probes for a WELL test by the same steps and return codes as SetUpLEED, but
        /// without the non-attainment question. All six sensor types (PID, CO, O3, formaldehyde,
        /// PM10 and PM2.5) are always required and enabled, and ozone is set to ppb instead of ppm.
        /// </summary>
        private FunctionStatus SetUpWELL(bool removeunwanted, bool helperonly) {
            if (!PlatformCapabilities.ExternalProbesAllowed) {
                return FunctionStatus.UnknownCommand;
            }

            //This is the earliest point we could intervene: so we check and at the last minute change the search type to external probes.
            if (_wolfsettings.ProbeSettings.SearchExternalProbes != (int)Probes.SearchExternalProbes.ExternalProbesNoAutoConfig) {
                if (_wolfsettings.ProbeSettings.SearchExternalProbes != (int)Probes.SearchExternalProbes.ExternalProbes) {
                    _wolfsettings.ProbeSettings.SearchExternalProbes = (int)Probes.SearchExternalProbes.ExternalProbesNoAutoConfig;
                }
            }
            _wolfsettings.ProbeSettings.SearchHCHOProbes = (int)Probes.SearchHCHOProbes.AutoConfigineFM801;  //SEARCH_HCHO_FM801_AUTOCONFIGProbe PROBE (DEFAULT)

            Parameters paramlist = new Parameters();
            paramlist.Add("particlecountertype", _wolfsettings.ProbeSettings.SearchExternalProbes);
            paramlist.Add("hchometertype", 10);
            Response response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "setupexternalmeters", paramlist);
            // helperonly stops after the meter setup, skipping all checks, prompts and channel
            // changes.
            if (helperonly) {
                return FunctionStatus.OK;
            }

            
            String encodedfunctioncall = com.PrineRex.Utilities.Function.Encode("Probe", "GetStatus", null);
            response = _wolfcoreprocessor.SafeFunctionCall(encodedfunctioncall);
            // A failed GetStatus skips the zero-probe check, and the readings query below decides
            // instead.
            if (response.IsOK) {
                ProbeStatusDecode probestatus = new com.PrineRex.Utilities.ProbeStatusDecode(response.StructuredData);
                if (probestatus.NumProbes == 0) {
                    _wolfbar.SetErrorMessage(Resource.Lookup(GenericMessage.NoProbesFound));
                    return FunctionStatus.ErrorDisplayed;
                }
            }

            //Step 1 - Read possible parameters

            response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "GetAllPossibleReadings", null);
            if (!response.IsOK) {
                _wolfbar.SetErrorMessage("Unable to get information from probes.");
                //Step 2 - Cross-Reference The Data Available - Display a Dialog if Something is Missing
                return FunctionStatus.ErrorDisplayed;
            }
            ProbeChannelsDecode decodeingredients = new ProbeChannelsDecode(response.StructuredData, true);
            if (decodeingredients.ProbeNames.Length == 0) {
                _wolfbar.SetErrorMessage(Resource.Lookup(GenericMessage.NoProbesFound));
                return FunctionStatus.ErrorDisplayed;
            }
            
            int[] ids = decodeingredients.Ids;
            int[] channels = decodeingredients.Channels;
            int[] names = decodeingredients.SensorNums;

            Boolean pidpresent = false, copresent = false, o3present = false, formPresent = false, pm25present = false, pm10present = false;

            // This holds the index of the last PID channel not owned by WolfPID, or -1 if there is
            // none, which means every PID channel gets enabled.
            int selectedpidptr = -1;
			for (int cnt = 0; cnt < names.Length; cnt++) {                
                if (Sensors.Sensors.IsPID(names[cnt])) {
                    pidpresent = true;
                    if (ids[cnt] != (int)Probes.InternalIds.WolfPID) { selectedpidptr = cnt; }
                }

                if (names[cnt] == (int)Sensors.Sensors.ParamOut.Carbon_Monoxide) { copresent = true; }                
				if (names[cnt] == (int)Sensors.Sensors.ParamOut.Ozone) { o3present = true; }
				if (names[cnt] == (int)Sensors.Sensors.ParamOut.FM801_Formaldehyde) { formPresent = true; }

                if (names[cnt] == (int)Sensors.Sensors.ParamOut.External_Particle_Counter) { pm10present = true; }				
				if (names[cnt] == (int)Sensors.Sensors.ParamOut.External_Particle_Counter_PM_2_5) { pm25present = true; }
            }

            // Unlike LEED, O3 and PM2.5 are required here unconditionally.
            if (!pidpresent || !copresent || !pm10present || !pm25present || !o3present || !formPresent) {
                string missing = "";
                if (!pidpresent) { missing += "PID VOC Sensor, "; }                               
                if (!copresent) {missing+=  "CO Sensor, "; }  
                if (!o3present) { missing += "O3 Sensor, "; }                
                if (!formPresent) { missing += "FM-801 Formaldehyde Meter, "; }
                if (!pm10present) { missing += "PM10 (Particle Counter/ Particulate Meter), "; }
                if (!pm25present) { missing += "PM2.5 (Particle Counter/ Particulate Meter), "; }

                missing = missing.Trim();
                if (missing.EndsWith(",")) {
                    missing = missing.Substring(0, missing.Length - 1);
                }
                DialogResult userSaysContinue = WolfMessageBox.DisplayMessage(_mainform, "Not all parameters required by the WELL Building Standard are available. You are missing: " + missing + ". Is everything hooked up correctly?\r\n\r\nWould you like to continue with the WELL testing?", "Missing Parameters", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo);
                if (userSaysContinue != DialogResult.Yes) {
                    return FunctionStatus.UserAbort;
                }
            }

            int failcount, unittype;

            // Every channel is disabled first, so that the loop below leaves only the required
            // channels enabled. Errors from DisableChannel are not counted.
            if (removeunwanted) {
                //Step 3 - Disable Unwanted Probe Parameters
                for (int cnt = 0; cnt < ids.Length; cnt++) {
                    paramlist = new Parameters();
                    paramlist.Add("probeid", ids[cnt].ToString());
                    paramlist.Add("channel", channels[cnt].ToString());

                    response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "DisableChannel", paramlist);
                }
            }
            //Step 4 - Set Units and Enable Good Probe Parameters
            failcount = 0;

            // Each matching channel gets EnableChannel followed by ChangeUnit on the same
            // Parameters list with "unit" appended. Each error response adds one to failcount.
            for (int cnt = 0; cnt < names.Length; cnt++) {
                if (Sensors.Sensors.IsPID(names[cnt])) {
                    if (cnt == selectedpidptr || selectedpidptr < 0) {
                        paramlist = new Parameters();
                        paramlist.Add("probeid", ids[cnt].ToString());
                        paramlist.Add("channel", channels[cnt].ToString());

                        response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "EnableChannel", paramlist);
                        if (response.IsError) { failcount++; }

                        unittype = (int)SensorUnits.UnitsOut.ug_m3;
                        paramlist.Add("unit", unittype.ToString());
                        response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "ChangeUnit", paramlist);
                        if (response.IsError) { failcount++; }
                    }
                }
                if (names[cnt] == (int)Sensors.Sensors.ParamOut.Carbon_Monoxide) {
                    paramlist = new Parameters();
                    paramlist.Add("probeid", ids[cnt].ToString());
                    paramlist.Add("channel", channels[cnt].ToString());

                    response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "EnableChannel", paramlist);
                    if (response.IsError) { failcount++; }

                    unittype = (int)SensorUnits.UnitsOut.ppm;
                    paramlist.Add("unit", unittype.ToString());
                    response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "ChangeUnit", paramlist);
                    if (response.IsError) { failcount++; }
                }

                // Ozone is matched here by equality with ParamOut.Ozone, the same test as the
                // presence check, and is set to ppb.
                if (names[cnt] == (int)Sensors.Sensors.ParamOut.Ozone) {
                    paramlist = new Parameters();
                    paramlist.Add("probeid", ids[cnt].ToString());
                    paramlist.Add("channel", channels[cnt].ToString());

                    response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "EnableChannel", paramlist);
                    if (response.IsError) { failcount++; }

                    unittype = (int)SensorUnits.UnitsOut.ppb;
                    paramlist.Add("unit", unittype.ToString());
                    response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "ChangeUnit", paramlist);
                    if (response.IsError) { failcount++; }
                }
                if (names[cnt] == (int)Sensors.Sensors.ParamOut.FM801_Formaldehyde) {
                    paramlist = new Parameters();
                    paramlist.Add("probeid", ids[cnt].ToString());
                    paramlist.Add("channel", channels[cnt].ToString());

                    response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "EnableChannel", paramlist);
                    if (response.IsError) { failcount++; }

                    unittype = (int)SensorUnits.UnitsOut.ppb;
                    paramlist.Add("unit", unittype.ToString());
                    response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "ChangeUnit", paramlist);
                    if (response.IsError) { failcount++; }
                }
                if (names[cnt] == (int)Sensors.Sensors.ParamOut.External_Particle_Counter) {
                    paramlist = new Parameters();
                    paramlist.Add("probeid", ids[cnt].ToString());
                    paramlist.Add("channel", channels[cnt].ToString());

                    response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "EnableChannel", paramlist);
                    if (response.IsError) { failcount++; }

                    unittype = (int)SensorUnits.UnitsOut.ug_m3;
                    paramlist.Add("unit", unittype.ToString());
                    response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "ChangeUnit", paramlist);
                    if (response.IsError) { failcount++; }
                }
                if (names[cnt] == (int)Sensors.Sensors.ParamOut.External_Particle_Counter_PM_2_5) {
                    paramlist = new Parameters();
                    paramlist.Add("probeid", ids[cnt].ToString());
                    paramlist.Add("channel", channels[cnt].ToString());

                    response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "EnableChannel", paramlist);
                    if (response.IsError) { failcount++; }

                    unittype = (int)SensorUnits.UnitsOut.ug_m3;
                    paramlist.Add("unit", unittype.ToString());
                    response = this.WolfCoreProcessor.SafeFunctionCall("Probe", "ChangeUnit", paramlist);
                    if (response.IsError) { failcount++; }
                }
            }

            // If any enable or unit call failed, the user decides whether to go on. Anything but
            // Yes returns UserAbort.
            if (failcount > 0) {
                DialogResult userSaysContinue = WolfMessageBox.DisplayMessage(_mainform, "There were errors setting units and enabling parameters. Would you like to continue with the WELL Building testing?", "Missing Parameters", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo);
                if (userSaysContinue != DialogResult.Yes) {
                    return FunctionStatus.UserAbort;
                }
            }

            string s;
            // A false calibration check returns ErrorDisplayed after the channel changes have
            // already been applied.
            if (!_loggercontrol.CheckCalibration(true, out s)) {
                return FunctionStatus.ErrorDisplayed;
            }

            return FunctionStatus.OK;
        }
		#endregion

		#region Window Commands

        /// <summary>
        /// Shows the TVOC list modally. A Retry result is reported as ModalDialogLock and any other
        /// result as OK.
        /// </summary>
        private FunctionStatus ShowTVOCList() {
            TVOCList tvoclist = new TVOCList(this);
            if (ShowModalWolfDialog(tvoclist) == DialogResult.Retry) {
                return FunctionStatus.ModalDialogLock;
            }
            return FunctionStatus.OK;
        }


        /// <summary>
        /// Calls ed.Edit and returns true whatever Edit returned, so a field-form "edit" in
        /// NoteCommands always reports OK.
        /// </summary>
        bool EditorSIPCall_Edit(ref NotesEditor ed) {            
            ed.Edit();
            return true;
        }
        /// <summary>
        /// Always returns false without using the editor. So when Create fails for a field form,
        /// NoteCommands falls through to DisplayGenericError.
        /// </summary>
        bool EditorSIPCall_Create(ref NotesEditor ed) {            
            return false;
        }
        /// <summary>
        /// Runs a notes command named by verb, with typename and path given to a NotesEditor. It
        /// returns OK on success, DisplayGenericError when the editor operation returns false,
        /// UserAbort when form selection is declined, and UnknownCommand for an unmatched verb.
        /// </summary>
        private FunctionStatus NoteCommands(string verb, string typename, string path) {

            if (typename.Length < 0) { return FunctionStatus.UnknownCommand; }

            // "reviewphotos" is handled before any path substitution and before the editor is
            // built, so neither typename nor path affects it.
            if (verb.CompareTo("reviewphotos") == 0) {
                PhotoReviewForm prv = new PhotoReviewForm(this, _wolfsettings.LoggerSettings.LocationName, PhotoReview.ReviewMode.Photo);
                this.ShowModalWolfDialog(prv);
                return FunctionStatus.OK;    
            }
            Boolean autosubstitute = false;
            // The path "!!AUTO!!" is replaced by the logger location name. For any typename
            // containing "photo" (in any letter case) the verb is also forced to "edit".
            if (path.CompareTo("!!AUTO!!") == 0) {
                if (typename.ToLower().IndexOf("photo") >= 0) {
                    verb = "edit"; //force a view - management will pop up anyway.
                }
                path = _wolfsettings.LoggerSettings.LocationName;
                autosubstitute = true;
            }

            // The editor is built from the possibly substituted path. Every verb below acts
            // through it except "reviewvideos", "annotate" and "refresh".
            NotesEditor ed = new NotesEditor(this, path, typename, _errorlog);

            // Video review uses the location name directly and returns OK whatever the dialog
            // result.
            if (verb.CompareTo("reviewvideos") == 0) {
                PhotoReviewForm prv = new PhotoReviewForm(this, _wolfsettings.LoggerSettings.LocationName, PhotoReview.ReviewMode.Video);
                this.ShowModalWolfDialog(prv);
                return FunctionStatus.OK;
            }

            if (verb.CompareTo("add") == 0) {
                if (ed.GetNoteType() == NoteType.fieldform) {
                    // The form file name is built only when the path was auto-substituted.
                    // Example: a location name of "Site A" after RemoveExt plus a chosen form
                    // named "Walkthrough" gives "Site A Walkthrough.rtf".
                    if (autosubstitute) {
                        String forpath = _wolfsettings.LoggerSettings.LocationName;
                        forpath = DirectoryRelated.RemoveExt(forpath);

                        FieldFormManager ffm = new FieldFormManager();
                        string[] names;
                        names = ffm.GetNames(true, false);
                        int form = WolfMessageBox.DisplayGenericCombo(MainForm,"Select form to create:",WolfMessageBox.GenericCaptions.Selection, names, 0);
                        // A negative index from the combo box is treated as the user backing out,
                        // and no note is created.
                        if (form < 0) {return FunctionStatus.UserAbort;}
                        forpath += ((" "));                        
                        forpath += names[form];
                        forpath += ".rtf";
                        ed.OverridePath(forpath);
                    }


                    // If Create fails, the fallback helper always returns false, so this path ends
                    // at DisplayGenericError.
                    if (ed.Create()) {
                        return FunctionStatus.OK;
                    }
                    else {
                        if (this.EditorSIPCall_Create(ref ed)) {
                            return FunctionStatus.OK;
                        }
                    }
                }
                else {
                    // For other note types, a successful create of a field note also switches to
                    // the live window before OK is returned.
                    Boolean res = ed.Create();
                    if (res && ed.GetNoteType() == NoteType.field) {
                        SwitchToLiveWindow();
                    }
                    if (res) { return FunctionStatus.OK; }
                }
                // Every add path that did not return OK above ends here.
                return FunctionStatus.DisplayGenericError;
            }
            else if (verb.CompareTo("attach") == 0) {
                if (ed.Attach()) {
                    return FunctionStatus.OK;
                }
                return FunctionStatus.DisplayGenericError;
            }

            else if (verb.CompareTo("delete") == 0) {
                if (ed.Delete()) {
                    return FunctionStatus.OK;
                }
                return FunctionStatus.DisplayGenericError;
            }
            else if (verb.CompareTo("show") == 0) {
                if (ed.Show()) {
                    return FunctionStatus.OK;
                }
                return FunctionStatus.DisplayGenericError;
            }
            else if (verb.CompareTo("edit") == 0) {
                // Field forms go through EditorSIPCall_Edit, which always reports success. Other
                // note types use the result of Edit, and a successful field note edit switches to
                // the live window.
                if (ed.GetNoteType() == NoteType.fieldform) {
                    if (EditorSIPCall_Edit(ref ed)) {
                        return FunctionStatus.OK;
                    }
                }
                else {
                    Boolean res = ed.Edit();
                    if (res && ed.GetNoteType() == NoteType.field) {
                        SwitchToLiveWindow();
                    }
                    if (res) { return FunctionStatus.OK; }
                }
                return FunctionStatus.DisplayGenericError;
            }
            if (verb.CompareTo("annotate") == 0) {
                // Here path is used as the file to annotate. For an "!!AUTO!!" path it is the
                // location name.
                DrawPad dp = new DrawPad("Annotate", path);
                dp.IsSizable = false;
                dp.PhotoAnnotation = true;
                dp.ShowDialog();
                // An empty TempSaveFile leaves the original file unchanged.
                if (dp.TempSaveFile.Length > 0) {
                    try {
                        // The copy overwrites the original, and the file attributes are then reset
                        // to Normal. Any exception from either step is ignored, and OK is returned
                        // in every case.
                        System.IO.File.Copy(dp.TempSaveFile, path, true);
                        FileInfo fi = new System.IO.FileInfo(path);
                        fi.Attributes = FileAttributes.Normal;
                    }
                    catch { }
                }
                return FunctionStatus.OK;
            }
            // Field form management succeeds or fails as a whole, with no further branching.
            if (verb.CompareTo("manage") == 0) {
                if (ed.ManageFieldForms()) {
                    return FunctionStatus.OK;
                }
                return FunctionStatus.DisplayGenericError;
            }

            // Refresh does not use the editor built above. It only reloads the notes.
            if (verb.CompareTo("refresh") == 0) {
                this.RefreshNotes();
                return FunctionStatus.OK;
            }

            return FunctionStatus.UnknownCommand;
        }



        /// <summary>
        /// Runs a window or help command named by verb. param is used only as the window name for
        /// "show", and param2 is not read here.
        /// </summary>
        private FunctionStatus WindowCommands(string verb, string param, string param2) {            
            // With no window control, "show" is not matched here and falls through the other verb
            // checks to UnknownCommand.
            if (_windowcontrol != null) {
                if (verb.CompareTo("show") == 0) {
                    _windowcontrol.SwitchToWindow(param);
                    _wolfbar.UpdateIcons();
                    return FunctionStatus.OK;
                }
            }
            // "openfile" switches to the Review window, updates the bar icons, then raises
            // WolfWindowMessageSent with data "openfile" if there are subscribers. It returns OK
            // even when there are none.
            if (verb.CompareTo("openfile") == 0) {
                    if (_windowcontrol == null) { return FunctionStatus.UnknownCommand; }
                    _windowcontrol.SwitchToWindow("Review");
                    _wolfbar.UpdateIcons();
                    if (WolfWindowMessageSent != null) {
                        WolfWindowMessageArgs args = new WolfWindowMessageArgs();
                        args.data = "openfile";
                        WolfWindowMessageSent(this, args);
                    }
                    return FunctionStatus.OK;
            }
            if (verb.CompareTo("userprefs") == 0) {
                UserPrefs up = new UserPrefs(this);
                if (ShowModalWolfDialog(up) == DialogResult.Retry) {
                    return FunctionStatus.ModalDialogLock;
                }
                return FunctionStatus.OK;
            }
            if (verb.CompareTo("showwelcome") == 0) {
                // When welcome tips are not allowed, this returns OK without writing the registry
                // or showing anything.
                if (!PlatformCapabilities.WelcomeTipsAllowed) { return FunctionStatus.OK; }
                WolfRegistry wreg = new WolfRegistry("UI");
                // The current time is stored under the UI registry key before the dialog opens, so
                // it is recorded however the dialog is closed.
                wreg.WriteRegistryDate("fshoweatureinfoondate", DateTime.Now);
                Welcome welcome = new Welcome();
                DialogResult res;
                // The using block disposes the Welcome form once the modal call returns. The
                // result is kept in res so it can be checked afterwards.
                using (welcome) {
                    res = ShowModalWolfDialog(welcome);
                }
                if (res == DialogResult.Retry) {
                    return FunctionStatus.ModalDialogLock;
                }
                return FunctionStatus.OK;
            }
            if (verb.CompareTo("videohelp") == 0) {
                // Cancel returns UserAbort and no browser is opened. Any other result opens the
                // help site and returns OK.
                DialogResult ures = WolfMessageBox.TryToDisplayMessage(_mainform, "Help Videos are available on our website. A browser window will now be opened.", WolfMessageBox.GenericCaptions.Info, WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.CancelOK, "SHVIDEOHELP");
                if (ures == DialogResult.Cancel) {
                    return FunctionStatus.UserAbort;
                }
                ProgramControl.ShellOpen("https://helpvideos.example/");

                return FunctionStatus.OK;
            }
            return FunctionStatus.UnknownCommand;
        }
		#endregion

		#region Calibration
		/// <summary>
		/// Runs a calibration command named by verb. The three reminder and explorer verbs work at
		/// any time. Every later verb, and any unknown verb, first meets the logger-running check.
		/// While the logger runs, this returns ErrorDisplayed rather than UnknownCommand.
		/// </summary>
		private FunctionStatus CalibrationCommands(string verb, string param, string param2){
            if (verb.CompareTo("showcalibrationreminders") == 0) {                
                CalibrationReminders calreminders = new CalibrationReminders(this._wolfcoreprocessor, CalibrationReminders.CalReminderMode.Reminders, "", null);
                
                DialogResult res = ShowModalWolfDialog(calreminders);
                if ( res == DialogResult.Retry) {
                    return FunctionStatus.ModalDialogLock;
                }

                // Yes from the reminders dialog opens the reminder options. The options dialog
                // result is not checked, and OK is returned either way.
                if (res == DialogResult.Yes) {
                    CalReminderOptions calremindersoption = new CalReminderOptions(this);
                    res = ShowModalWolfDialog(calremindersoption);
                }
                return FunctionStatus.OK;
            }
            if (verb.CompareTo("viewactivecal") == 0) {
                CalibrationExplorer expl = new CalibrationExplorer(this);
                if (ShowModalWolfDialog(expl) == DialogResult.Retry) {
                    return FunctionStatus.ModalDialogLock;
                }
                return FunctionStatus.OK;
            }

            if (verb.CompareTo("setcalibrationreminders") == 0) {
                CalReminderOptions calremindersoption = new CalReminderOptions(this);
                DialogResult res = ShowModalWolfDialog(calremindersoption);
                if (res == DialogResult.Retry) {
                    return FunctionStatus.ModalDialogLock;
                }
                // Saving the options with OK returns whatever RebootRequired gives for the
                // "Success." message instead of plain OK.
                if (res == DialogResult.OK) {
                    return RebootRequired("Success.");
                }
                return FunctionStatus.OK;
            }
            // The logger-running check sits after the reminder verbs so those stay available
            // during logging, while all wizard runs below are blocked.
            if (this._loggercontrol.IsLoggerRunning()) {
                WolfMessageBox.DisplayMessage(_mainform, "Calibration is not permitted while logger is running.", "Logger Running", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.OK);
                return FunctionStatus.ErrorDisplayed;
            }
            if (verb.CompareTo("docalibration") == 0) {
                // Power saving, status updates and tile input are suspended for the whole wizard
                // run and restored afterwards. Each Suspend is paired with a Resume and each
                // TileLock with a TileUnLock.
                PowerSavingModeLock.SuspendPowerSaverMode = true;
                SuspendStatusUpdates();
                Boolean adv = false;

                // param may be null. Any occurrence of "adv" anywhere in it selects advanced mode,
                // for example "advanced" or "adv1".
                if (param != null && param.IndexOf("adv") >= 0) {
                    adv = true;
                }

                TileLock();
                CalibrationWizard cw = new CalibrationWizard(this);
                // The wizard result is not used for a plain calibration, which returns OK whether
                // or not it succeeded.
                cw.DoCalibration(adv);
                PowerSavingModeLock.SuspendPowerSaverMode = false;
                ResumeStatusUpdates();
                TileUnLock();
                return FunctionStatus.OK;
            }
            if (verb.CompareTo("prelogcalibration") == 0) {
                PowerSavingModeLock.SuspendPowerSaverMode = true;
                SuspendStatusUpdates();
                TileLock();
                CalibrationWizard cw = new CalibrationWizard(this);
                bool calresult = cw.DoCalibration(false);
                // The pre-log stamp is written only when the wizard reports success. The locks are
                // released either way.
                if (calresult) {
                    _loggercontrol.StampCal(WolfLoggerControl.StampCalType.PreLog);
                }
                PowerSavingModeLock.SuspendPowerSaverMode = false;
                ResumeStatusUpdates();
                TileUnLock();
                return FunctionStatus.OK;
            }
            if (verb.CompareTo("postlogcalibration") == 0) {
                // Post-log calibration takes the same locks in a different order and stamps
                // PostLog only on success.
                TileLock();
                SuspendStatusUpdates();
                PowerSavingModeLock.SuspendPowerSaverMode = true;

                CalibrationWizard cw = new CalibrationWizard(this);
                bool calresult = cw.DoCalibration(false);
                if (calresult) {
                    _loggercontrol.StampCal(WolfLoggerControl.StampCalType.PostLog);
                }

                PowerSavingModeLock.SuspendPowerSaverMode = false;
                ResumeStatusUpdates();                
                TileUnLock();
                return FunctionStatus.OK;
            }
          
           // This is reached only when the logger is not running and no calibration verb matched.
           return FunctionStatus.UnknownCommand;
        }
		#endregion
	}
}
