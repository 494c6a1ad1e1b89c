/*
 * Runs a calibration as a chain of modal dialogs. _calsteps holds the current list of steps and an
 * index walks through it. OK moves forward, No moves back, Retry jumps to commit, and Cancel
 * aborts. After the Select and ModifyPoints steps, the list is rebuilt from the choices stored on
 * _calibration. DSII probes get cal-mode commands and operator prompts around the measuring steps,
 * and the End step appends to the probe's .clx history file. DoCalibration repeats the whole run
 * when a dialog answered Yes (all probes).
 */
using System;
using System.Collections;
using System.Windows.Forms;
using com.PrineRex.Shared.DSII;
using com.PrineRex.Shared.Sensors;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class CalibrationWizard
	{
		/// <summary>
		/// None has no case in the switch, so it reaches default and ends the walk as Aborted.
		/// </summary>
		private enum CalSteps
		{
			Select,
			ModifyPoints,
			MultiZero,
			MeasureLow,
			MeasureHigh,
			EnterSingle,
			Commit,
			None,
			End
		}
		private enum CalCompleteMode
		{
			Complete,
			Aborted,
			StartOver
		}
		private WolfActionProcessor _actionprocessor;
		/// <summary>
		/// Holds CalSteps values; each run starts with only Select, and the list is replaced as
		/// choices are made.
		/// </summary>
		private ArrayList _calsteps = new ArrayList();
		private bool _standalonemode;
		/// <summary>
		/// Not reset between runs, so a StartOver pass hands the previous calibration to the Select
		/// dialog.
		/// </summary>
		private Calibration _calibration;
		/// <summary>
		/// True once the hatch confirmation has been shown; EndCalMode clears it so the next
		/// measuring step asks again.
		/// </summary>
		private bool _calmodestarted;
		/// <summary>
		/// Set once and never cleared here, so the DSII warning appears at most once per wizard
		/// instance.
		/// </summary>
		private bool _dsiiwarning;

		public CalibrationWizard(WolfActionProcessor ap)
		{
			_actionprocessor = ap;
		}

		/// <summary>
		/// Local Mode of Wolfsense has no probe communications
		/// </summary>
		public bool StandAloneMode
		{
			set
			{
				_standalonemode = value;
			}
			get
			{
				return _standalonemode;
			}
		}

		/// <summary>
		/// add info about the new setting to teh probe .clx file
		/// </summary>
		/// <param name="probeid"></param>
		/// <param name="factoryreset"></param>
		/// <param name="factoryresetsensor"></param>
		protected void StoreProbeCalHistory(int probeid, bool factoryreset, int factoryresetsensor)
		{
			// Any exception is caught and ignored, so a failure to write history never interrupts
			// the wizard.
			try
			{
				// On a non-OK response nothing is written.
				Response res = _actionprocessor.WolfCoreProcessor.SafeFunctionCall("Calibration", "GetCalibrationSummary", null);
				if (res.IsOK == true)
				{
					CalibrationDecode dec = new CalibrationDecode(res.StructuredDataText);
					CalibrationInfo calinfo = new CalibrationInfo(dec, probeid);
					CalibrationProbeDecode pdec = dec.GetProbeByID(probeid);
					if (pdec != null)
					{
						// History lives at SettingsFolder + "Probes\" + serial + ".clx", and the
						// folder is created if needed.
						string filepath = new WolfPaths().SettingsFolder + "Probes\\";
						DirectoryRelated.CreateDirectory(filepath);
						string serial = pdec.serialnum;
						string filename = filepath + serial + ".clx";
						// An existing file is merged in first, so new entries add to the earlier
						// history.
						if (System.IO.File.Exists(filename))
						{
							// yes, merge the new info into it
							calinfo.ConsolidateWith(filename, null);
						}

						if (factoryreset)
						{
							// One reset entry is added for each of the probe's sensor parameters.
							if (factoryresetsensor == -1 || factoryresetsensor == 255) // all sensors: -1, or 255 for newer probes
							{
								for (int i = 0; i < pdec.Parameters.Length; i++)
								{
									int sensornum = pdec.Parameters[i].sensornum;
									int unit = 2;
									calinfo.AddFactoryReset(probeid, sensornum, true, DateTime.Now, unit);
								}
							}
							else
							{
								int unit = 2;
								calinfo.AddFactoryReset(probeid, factoryresetsensor, true, DateTime.Now, unit);
							}
						}
						calinfo.Save(filename);
					}
				}
			}
			catch
			{
			}
		}


		/// <summary>
		/// Acts only on DSII probes. With messageonly true it shows the hatch confirmation, once
		/// until EndCalMode. With false it sends STARTCALMODE. The one-time warning shows on
		/// whichever call comes first.
		/// </summary>
		private void StartCalMode(bool messageonly)
		{
			if (DSIIConstants.IsDSIIProbeID(_calibration.ProbeID))
			{
				if (_dsiiwarning == false)
				{
					WolfMessageBox.TryToDisplayMessage(_actionprocessor.MainForm, "WARNING: NEVER remove or insert sensors during the USER CAL process (as it could result in damge to components and require service of the smart sensor at a PrineRex facility).", WolfMessageBox.GenericCaptions.Warning, WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK, "WCLDSII");
					_dsiiwarning = true;
				}

				if (messageonly == true)
				{
					// The confirmation has already been given in this cal-mode session.
					if (_calmodestarted == true)
						return;
					WolfMessageBox.DisplayMessage(_actionprocessor.MainForm, "Please confirm the DSII LED is solid green before opening the Sensor Hatch to fit the calibration cap over the specific sensor to be calibrated.\r\n\r\nWarning: NEVER remove or insert sensors while the probe is powered on during the User Calibration process.\r\n\r\nPress OK to continue.", "Start Cal", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
					_calmodestarted = true;

				}
				else
				{
					Parameters parms = new Parameters();
					parms.Add("command", "STARTCALMODE");
					parms.Add("probeid", _calibration.ProbeID);
					_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", parms);
				}
			}
		}

		/// <summary>
		/// The null check is needed because the finally block in DoTheCalibration calls this even
		/// when no calibration was ever chosen.
		/// </summary>
		private void EndCalMode()
		{
			if (_calibration == null)
				return;

			if (DSIIConstants.IsDSIIProbeID(_calibration.ProbeID))
			{
				if (_calmodestarted == true)
				{
					WolfMessageBox.DisplayMessage(_actionprocessor.MainForm, "Please make sure the Sensor Door is closed and secured on your DSII probe.", "End Cal", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
					_calmodestarted = false;
				}

				Parameters parms = new Parameters();
				parms.Add("command", "ENDCALMODE");
				parms.Add("probeid", _calibration.ProbeID);
				// Sent on every DSII call. A completed run calls this at End and again in finally,
				// so ENDCALMODE goes out twice, while the door prompt shows only once because the
				// flag was cleared.
				_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "DSIICommand", parms);
			}
		}

		// if Cal mode is Start Over: do everything from the beginning
		// Complete mode return true, everything else false
		public bool DoCalibration(bool advancedmode)
		{
			CalCompleteMode mode;
			do
			{
				// StartOver is returned only when the End step is reached after a Yes answer; each
				// pass rebuilds its step list.
				mode = DoTheCalibration(advancedmode);
			} while (mode == CalCompleteMode.StartOver);

			return mode == CalCompleteMode.Complete;
		}
		private CalCompleteMode DoTheCalibration(bool advancedmode)
		{
			try
			{
				// Clearing the list keeps a previous pass's steps from carrying over.
				_calsteps.Clear();
				_calsteps.Add(CalSteps.Select);
				bool bAllProbes = false;

				for (int i = 0; ;)
				{
					// If a shorter list has replaced a longer one and the index now points past
					// its end, the walk starts again at Select.
					if (i >= _calsteps.Count)
						i = 0;
					CalSteps step = (CalSteps)_calsteps[i];
					if (_calibration != null)
					{
						// Once a calibration exists, STARTCALMODE is sent before every dialog.
						StartCalMode(false); // Until we've got an oked, we're not sure.
						_calibration.StandAloneMode = _standalonemode;
					}
					ICalibrationWizardDialog dlg;
					switch (step)
					{
						case CalSteps.Select:
							dlg = new CalibrationSelectDialog(advancedmode);
							break;

						case CalSteps.ModifyPoints:
							dlg = new CalibrationSelectModifyPoints();
							break;

						case CalSteps.EnterSingle:
							// CurrentCalIndex is set before the dialog opens, so the dialog knows
							// which point it is handling.
							StartCalMode(true);
							_calibration.CurrentCalIndex = CalIndex.Low;
							dlg = new CalibrationEnterSingle();
							break;

						case CalSteps.MeasureLow:
							StartCalMode(true);
							_calibration.CurrentCalIndex = CalIndex.Low;
							dlg = new CalibrationMeasure();
							break;

						case CalSteps.MeasureHigh:
							StartCalMode(true);
							_calibration.CurrentCalIndex = CalIndex.High;
							dlg = new CalibrationMeasure();
							break;

						case CalSteps.Commit:
							dlg = new CalibrationCommit();
							break;

						case CalSteps.MultiZero:
							StartCalMode(true);
							dlg = new CalibrationMultipleZero();
							break;

						case CalSteps.End:
							// Saves history with the factory-reset sensor. The all-probes case
							// returns StartOver without calling EndCalMode here; the finally block
							// still calls it.
							StoreProbeCalHistory(_calibration.ProbeID, _calibration.FactoryReset, _calibration.Sensor);
							if (bAllProbes)
							{
								return CalCompleteMode.StartOver;
							}

							EndCalMode();
							return CalCompleteMode.Complete;

						default:
							dlg = null;
							break;
					}
					// dlg is null only for None; the break leads to the Aborted return after the
					// loop.
					if (dlg == null)
						break;
					Form wiz = (Form)dlg;
					dlg.Calibration = _calibration;
					dlg.WolfActionProcessor = _actionprocessor;
					// The dialog is modal and is disposed as soon as it returns.
					DialogResult ret = wiz.ShowDialog(_actionprocessor.MainForm);
					wiz.Dispose();

					// remind to turn off the reference gas
					if ((step == CalSteps.MultiZero)
						|| (step == CalSteps.MeasureLow)
						|| (step == CalSteps.MeasureHigh))
					{
						// After a multi-zero the reminder always shows; after a low or high
						// measurement it shows only for gas sensors. It appears whatever the
						// dialog returned.
						if ((step == CalSteps.MultiZero) || Sensors.IsGas(_calibration.Sensor))
						{
							WolfMessageBox.DisplayMessage(_actionprocessor.MainForm, "Turn the regulator to the OFF position NOW to save reference gas. (Note you can save on gas by turning the regulator off AS SOON AS the previous screen displays 'Complete')",
								"Calibration", WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
						}
					}

					if (ret == DialogResult.Cancel)
					{
						// Cancel on the first step aborts without asking.
						if (step == CalSteps.Select)
						{
							// They may have done a Factory Reset or CalReset from here, and they don't want to invalidate things.
							// make it look as if the calibration is complete.
							return CalCompleteMode.Aborted;
						}
						// Answering No repeats the same step, because the index is unchanged.
						if (DialogResult.Yes != WolfMessageBox.DisplayMessage(_actionprocessor.MainForm, "Are you sure you want to discard the calibration adjustments?", "Calibration", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
							continue;
						EndCalMode();
						return CalCompleteMode.Aborted;
					}


					// No means Back. Only the index changes, so the loop shows the previous step;
					// going back from Select (index 0) aborts.
					if (ret == DialogResult.No)
					{
						// backup a step
						i--;
						if (i < 0)
						{
							return CalCompleteMode.Aborted;
						}
					}
					// Yes is handled like OK but marks the run to start over for all probes.
					if (ret == DialogResult.Yes)
					{
						bAllProbes = true;
						ret = DialogResult.OK;
					}
					if (ret == DialogResult.OK)
					{
						// Advances and takes back the calibration object the dialog may have
						// changed.
						i++;
						_calibration = dlg.Calibration;
						if (step == CalSteps.Select)
						{
							// Barometric Pressure takes a single entered low point
							if (Sensors.IsBarometricPressure(_calibration.Sensor))
							{
								// Barometric pressure uses only a single entered low point and a
								// fixed unit.
								_calibration.Unit = 55;
								_calibration.CalHigh = false;
								_calibration.CalLow = true;
								_calsteps.Clear();
								_calsteps.Add(CalSteps.Select);
								_calsteps.Add(CalSteps.EnterSingle);
								_calsteps.Add(CalSteps.Commit);
								_calsteps.Add(CalSteps.End);
							}
							else if (_calibration.MultipleZero)
							{
								_calsteps.Clear();
								_calsteps.Add(CalSteps.Select);
								_calsteps.Add(CalSteps.MultiZero);
								_calsteps.Add(CalSteps.Commit);
								_calsteps.Add(CalSteps.End);
							}
							else
							{
								_calsteps.Clear();
								_calsteps.Add(CalSteps.Select);
								_calsteps.Add(CalSteps.ModifyPoints);
							}
						}
						// For example, with both CalLow and CalHigh set the list becomes Select,
						// ModifyPoints, MeasureLow, MeasureHigh, Commit, End, and index 2 opens
						// MeasureLow.
						if (step == CalSteps.ModifyPoints)
						{
							_calsteps.Clear();
							_calsteps.Add(CalSteps.Select);
							_calsteps.Add(CalSteps.ModifyPoints);
							if (_calibration.CalLow)
							{
								_calsteps.Add(CalSteps.MeasureLow);
							}
							if (_calibration.CalHigh)
							{
								_calsteps.Add(CalSteps.MeasureHigh);
							}
							_calsteps.Add(CalSteps.Commit);
							_calsteps.Add(CalSteps.End);
						}
					}
					// Skips straight to commit: from Select (index 0) the index becomes 1, which
					// opens Commit.
					if (ret == DialogResult.Retry)
					{
						_calibration = dlg.Calibration;
						_calsteps.Clear();
						_calsteps.Add(CalSteps.Select);
						_calsteps.Add(CalSteps.Commit);
						_calsteps.Add(CalSteps.End);
						i++;
					}

				}
				// Reached only through the break for a null dialog.
				return CalCompleteMode.Aborted;
			}
			catch
			{
				// Any exception shows this message and ends the run as Aborted.
				MessageBox.Show("Fatal Error during calibration", "Calibration", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return CalCompleteMode.Aborted;
			}
			finally
			{
				// Runs on every return, including Complete and StartOver, so cal mode is ended and
				// FinishCalibration is called once per pass.
				EndCalMode();
				_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Calibration", "FinishCalibration", null);
			}
		}


	}
}
