using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// Texts in the language stored under "Language" in the UI registry section (written by the
	/// SetLanguage dialog). The language is read when the program starts and again at ReInit, so a
	/// change takes effect at ReInit. In English (and with no language) a text is the caller's own
	/// default; in another language it is read from that language's resources (a satellite
	/// assembly of the resources assembly), falling back to the default.
	/// </summary>
	public class StringResource
	{
		private const string UIKey = "SOFTWARE\\PrineRex\\WolfSense20XX\\UI";

		private static Dictionary<International.Languages, string> _fonts = new Dictionary<International.Languages, string>
		{
			{ International.Languages.Chinese, "SimSun" },
			{ International.Languages.Japanese, "MS Gothic" }
		};

		private International.Languages _language = International.Languages.None;
		private CultureInfo _culture = CultureInfo.InvariantCulture;

		public StringResource()
		{
			ReInit();
		}

		/// <summary>
		/// Reads the stored language again. A missing, empty or unknown name selects None.
		/// </summary>
		public void ReInit()
		{
			string stored = (string)RegistryRelated.GetRegistryItem(UIKey, "Language", "");
			International.Languages language;
			if (stored.Length == 0 || !Enum.TryParse(stored, true, out language) || !Enum.IsDefined(typeof(International.Languages), language))
			{
				language = International.Languages.None;
			}
			_language = language;
			_culture = International.CultureOf(language);
		}

		public International.Languages SelectedLanguage
		{
			get
			{
				return _language;
			}
		}

		internal CultureInfo Culture
		{
			get
			{
				return _culture;
			}
		}

		/// <summary>
		/// The two-letter code of the selected language ("fr"), empty with no language.
		/// </summary>
		public string LanguageAttributeString
		{
			get
			{
				return _language == International.Languages.None ? "" : _culture.TwoLetterISOLanguageName;
			}
		}

		/// <summary>
		/// The font a language's script needs; empty for the languages written in Latin letters.
		/// </summary>
		public string GetLanguageFontName()
		{
			string font;
			return _fonts.TryGetValue(_language, out font) ? font : "";
		}

		/// <summary>
		/// English, and every language whose resources are installed beside the resources assembly.
		/// </summary>
		public IEnumerable<string> AvailableLanguages
		{
			get
			{
				List<string> languages = new List<string>();
				languages.Add(International.Languages.English.ToString());
				Assembly a = WolfSenseResources.ResourcesAssembly;
				if (a == null)
				{
					return languages;
				}
				string dir = Path.GetDirectoryName(a.Location);
				string satellite = WolfSenseResources.AssemblyName + ".resources.dll";
				foreach (International.Languages l in International.AllLanguages)
				{
					CultureInfo c = International.CultureOf(l);
					if (l != International.Languages.English &&
						(File.Exists(Path.Combine(dir, c.Name, satellite)) || File.Exists(Path.Combine(dir, c.Parent.Name, satellite))))
					{
						languages.Add(l.ToString());
					}
				}
				return languages;
			}
		}

		public string Lookup(International.GenericMessage message)
		{
			return Lookup(message.ToString(), International.EnglishText(message));
		}

		/// <summary>
		/// A text with no default: a name with no text gives the name itself.
		/// </summary>
		public string Lookup(string name)
		{
			return Lookup(name, name);
		}

		/// <summary>
		/// A text of the general or the error texts.
		/// </summary>
		public string Lookup(string name, string defaulttext)
		{
			return Find(name, "General") ?? Find(name, "Errors") ?? defaulttext;
		}

		/// <summary>
		/// A menu entry's text: the entry's own text, translated by its id when it has one.
		/// </summary>
		public string MenuLookup(string text, string id)
		{
			return (id == null || id.Length == 0) ? text : Find(id, "MenusAndNav") ?? text;
		}

		/// <summary>
		/// A button's text, translated by its id.
		/// </summary>
		public string ButtonLookup(string id, string text)
		{
			return Find(id, "MenusAndNav") ?? text;
		}

		/// <summary>
		/// The translation of a name in one set; null in English or when there is none.
		/// </summary>
		private string Find(string name, string setname)
		{
			if (_language == International.Languages.None || _language == International.Languages.English)
			{
				return null;
			}
			ResourceManager rm = WolfSenseResources.Manager(setname);
			try
			{
				return rm == null ? null : rm.GetString(name, _culture);
			}
			catch (MissingManifestResourceException)
			{
				return null;
			}
		}
	}
}
