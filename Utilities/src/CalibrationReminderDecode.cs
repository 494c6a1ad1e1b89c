using System;
using System.Collections;
using System.Xml;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Reads the calibration reminders (reply of Calibration.GetCalibrationReminders):
	///
	///   &lt;CALREMINDERS&gt;
	///     &lt;REMINDER probename="IQ-610" serial="12345" sensorname="Carbon Dioxide" status="active"
	///       factorydue="2027-01-05" usercaldue="2026-06-01" lastusercal="2026-03-01" /&gt;
	///   &lt;/CALREMINDERS&gt;
	///
	/// status is active or inactive; an inactive reminder counts for nothing.
	/// </summary>
	public class CalibrationReminderDecode
	{
		private ArrayList _reminders = new ArrayList();
		private bool _cangiveusercalreminders = true;

		public CalibrationReminderDecode(XmlNode node)
		{
			foreach (XmlElement e in DecodeXml.Elements(node, "REMINDER"))
			{
				_reminders.Add(new CalibrationReminderData(e));
			}
		}

		/// <summary>
		/// The CalibrationReminderData items.
		/// </summary>
		public ArrayList CalibrationReminders { get { return _reminders; } }

		/// <summary>
		/// False keeps user calibration reminders out of the counts.
		/// </summary>
		public bool CanGiveUserCalReminders
		{
			get { return _cangiveusercalreminders; }
			set { _cangiveusercalreminders = value; }
		}

		public int FactoryWarningCount
		{
			get
			{
				int n = 0;
				foreach (CalibrationReminderData d in _reminders)
				{
					if (d.status == CalibrationReminderData.CalDataStatus.Active && d.FactoryOverdue)
					{
						n++;
					}
				}
				return n;
			}
		}

		public int UserCalWarningCount
		{
			get
			{
				int n = 0;
				foreach (CalibrationReminderData d in _reminders)
				{
					if (_cangiveusercalreminders && d.status == CalibrationReminderData.CalDataStatus.Active && !d.FactoryOverdue && !d.FactoryDueSoon && d.UserCalDue)
					{
						n++;
					}
				}
				return n;
			}
		}

		/// <summary>
		/// True when an active factory calibration falls due within 45 days.
		/// </summary>
		public bool Within45Days
		{
			get
			{
				foreach (CalibrationReminderData d in _reminders)
				{
					if (d.status == CalibrationReminderData.CalDataStatus.Active && d.FactoryDueSoon)
					{
						return true;
					}
				}
				return false;
			}
		}
	}
}
