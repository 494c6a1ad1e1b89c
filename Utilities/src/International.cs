using System;
using System.Collections.Generic;
using System.Globalization;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The languages the program can be switched to, and the messages every part shows.
	/// </summary>
	public class International
	{
		/// <summary>
		/// None: no language is selected, the program's own English text is shown.
		/// </summary>
		public enum Languages
		{
			None,
			English,
			French,
			German,
			Spanish,
			Italian,
			Portuguese,
			Dutch,
			Chinese,
			Japanese
		}

		/// <summary>
		/// Messages looked up by name (GlobalResources.Resource.Lookup); each has its English text.
		/// </summary>
		public enum GenericMessage
		{
			EmptyString,
			ChannelStatusNotOK,
			No_channels_available,
			NoData,
			NoProbeAttached,
			NoProbesConnected,
			NoProbesFound,
			NoProbesFoundCalibration,
			NotConnected,
			OneMoreProbesNotReady,
			ProbeNotAvailable,
			ProbeNotFound_Message,
			ProbesNotStabilized,
			Stabilizing,
			Unable_To_Complete_The_Operation
		}

		private static Dictionary<GenericMessage, string> _english = new Dictionary<GenericMessage, string>
		{
			{ GenericMessage.EmptyString, "" },
			{ GenericMessage.ChannelStatusNotOK, "Channel status is not OK." },
			{ GenericMessage.No_channels_available, "No channels available." },
			{ GenericMessage.NoData, "No data." },
			{ GenericMessage.NoProbeAttached, "No probe attached." },
			{ GenericMessage.NoProbesConnected, "No probes connected." },
			{ GenericMessage.NoProbesFound, "No probes found." },
			{ GenericMessage.NoProbesFoundCalibration, "No probes found to calibrate." },
			{ GenericMessage.NotConnected, "Not connected." },
			{ GenericMessage.OneMoreProbesNotReady, "One or more probes are not ready." },
			{ GenericMessage.ProbeNotAvailable, "Probe not available." },
			{ GenericMessage.ProbeNotFound_Message, "Probe not found." },
			{ GenericMessage.ProbesNotStabilized, "Probes have not stabilized." },
			{ GenericMessage.Stabilizing, "Stabilizing..." },
			{ GenericMessage.Unable_To_Complete_The_Operation, "Unable to complete the operation." }
		};

		private static Dictionary<Languages, string> _cultures = new Dictionary<Languages, string>
		{
			{ Languages.English, "en-US" }, { Languages.French, "fr-FR" }, { Languages.German, "de-DE" },
			{ Languages.Spanish, "es-ES" }, { Languages.Italian, "it-IT" }, { Languages.Portuguese, "pt-PT" },
			{ Languages.Dutch, "nl-NL" }, { Languages.Chinese, "zh-CN" }, { Languages.Japanese, "ja-JP" }
		};

		/// <summary>
		/// Every language that can be selected (None is not one).
		/// </summary>
		public static IEnumerable<Languages> AllLanguages
		{
			get
			{
				foreach (Languages l in Enum.GetValues(typeof(Languages)))
				{
					if (l != Languages.None)
					{
						yield return l;
					}
				}
			}
		}

		/// <summary>
		/// True when the selected language writes a decimal comma (1234,5).
		/// </summary>
		public static bool FormatNumbersWithComma
		{
			get
			{
				return GlobalResources.Resource.Culture.NumberFormat.NumberDecimalSeparator == ",";
			}
		}

		internal static string EnglishText(GenericMessage message)
		{
			return _english[message];
		}

		/// <summary>
		/// The culture of a language; the invariant culture (the built-in English) for None.
		/// </summary>
		internal static CultureInfo CultureOf(Languages language)
		{
			string name;
			return _cultures.TryGetValue(language, out name) ? new CultureInfo(name) : CultureInfo.InvariantCulture;
		}
	}
}
