/*
 * Holds one probe sensor's calibration reminder, read from the attributes of an XML element, and
 * turns it into a severity with a headline and body text. The constructor fills the fields once.
 * The three due properties compare those dates with the current clock each time they are read.
 * Interpret checks them worst first, so the same object can give a different result as time
 * passes.
 */
using System;
using System.Xml;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// One calibration reminder (see CalibrationReminderDecode).
	/// </summary>
	public class CalibrationReminderData
	{
		public enum CalDataStatus
		{
			Active,
			Inactive
		}

		public enum CalibrationInterpretation
		{
			UserCalDone,
			UserCalWarning,
			FactoryCalWarning,
			FactoryCalOverdue
		}

		/// <summary>
		/// A factory calibration due within this many days is warned about.
		/// </summary>
		internal const int FactoryWarningDays = 45;

		internal string probename = "";
		internal string serial = "";
		internal string sensorname = "";
		public CalDataStatus status = CalDataStatus.Active;
		/// <summary>
		/// MaxValue can never be earlier than now or than now plus the warning window, so a due
		/// date holding it never counts as due. MinValue in lastusercal is what Interpret reports
		/// as last calibrated at the factory.
		/// </summary>
		internal DateTime factorydue = DateTime.MaxValue;
		internal DateTime usercaldue = DateTime.MaxValue;
		internal DateTime lastusercal = DateTime.MinValue;

		internal CalibrationReminderData(XmlElement e)
		{
			probename = e.GetAttribute("probename");
			serial = e.GetAttribute("serial");
			sensorname = e.GetAttribute("sensorname");
			// Only "inactive", in any letter case, gives Inactive; every other value gives Active.
			status = (e.GetAttribute("status").ToLower() == "inactive") ? CalDataStatus.Inactive : CalDataStatus.Active;
			factorydue = DecodeXml.Date(e, "factorydue", DateTime.MaxValue);
			usercaldue = DecodeXml.Date(e, "usercaldue", DateTime.MaxValue);
			lastusercal = DecodeXml.Date(e, "lastusercal", DateTime.MinValue);
		}

		internal bool FactoryOverdue { get { return factorydue < DateTime.Now; } }

		/// <summary>
		/// With the 45-day window, a due date 30 days ahead is soon and one 60 days ahead is not. A
		/// date already past is excluded here so that it reports as overdue instead.
		/// </summary>
		internal bool FactoryDueSoon { get { return !FactoryOverdue && factorydue < DateTime.Now.AddDays(FactoryWarningDays); } }

		internal bool UserCalDue { get { return usercaldue < DateTime.Now; } }

		/// <summary>
		/// What the reminder says, worst first: factory overdue, factory due soon, user
		/// calibration due (only when user reminders are given), else done.
		/// </summary>
		public CalibrationInterpretation Interpret(ref string body, ref string headline, bool cangiveusercalwarnings)
		{
			string what = sensorname + " on " + probename + " (" + serial + ")";
			if (FactoryOverdue)
			{
				headline = "Factory Calibration Overdue";
				body = "The factory calibration of " + what + " was due " + factorydue.ToShortDateString() + ". Return the probe for calibration.";
				return CalibrationInterpretation.FactoryCalOverdue;
			}
			if (FactoryDueSoon)
			{
				headline = "Factory Calibration Due Soon";
				body = "The factory calibration of " + what + " is due " + factorydue.ToShortDateString() + ".";
				return CalibrationInterpretation.FactoryCalWarning;
			}
			// User calibration is reported only when the caller allows user warnings, and only
			// after both factory checks have passed.
			if (cangiveusercalwarnings && UserCalDue)
			{
				headline = "User Calibration Recommended";
				body = "A user calibration of " + what + " was due " + usercaldue.ToShortDateString() + ".";
				return CalibrationInterpretation.UserCalWarning;
			}
			headline = "Calibration Current";
			body = what + " was last calibrated " + (lastusercal == DateTime.MinValue ? "at the factory" : lastusercal.ToShortDateString()) + ".";
			return CalibrationInterpretation.UserCalDone;
		}
	}
}
