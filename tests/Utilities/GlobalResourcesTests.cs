/*
 * Checks that StringResource takes its language from the UI registry key only when ReInit runs,
 * and how lookups fall back to the caller's or built-in English text. SelectLanguage writes the
 * stored value and reinitializes the shared GlobalResources.Resource, so every fact sets the
 * language back to empty to keep it from carrying into other facts.
 */
using System;
using System.Linq;
using com.PrineRex.Utilities;
using Xunit;

namespace WolfSense.Tests.Utilities
{
    public class GlobalResourcesTests
    {
        private const string UIKey = "SOFTWARE\\PrineRex\\WolfSense20XX\\UI";

        private static StringResource SelectLanguage(string stored)
        {
            RegistryRelated.WriteRegistryItem(UIKey, "Language", stored);
            GlobalResources.Resource.ReInit();
            return GlobalResources.Resource;
        }

        [Fact]
        public void GenericMessageGivesItsEnglishMessage()
        {
            StringResource r = SelectLanguage("");
            Assert.Equal("No probes found.", r.Lookup(International.GenericMessage.NoProbesFound));
            Assert.Equal("", r.Lookup(International.GenericMessage.EmptyString));
            // ButtonLookup takes the key first and MenuLookup takes the text first. With no
            // language selected, both return the English text.
            Assert.Equal("Back", r.ButtonLookup("BACK", "Back"));
            Assert.Equal("Sensor Tips", r.MenuLookup("Sensor Tips", "TIPS"));
        }

        [Fact]
        public void StoredLanguageTakesEffectAtReInit()
        {
            try
            {
                StringResource r = SelectLanguage("French");
                Assert.Equal(International.Languages.French, r.SelectedLanguage);
                Assert.Equal("fr", r.LanguageAttributeString);
                Assert.True(International.FormatNumbersWithComma);
                // No French resources are installed: the caller's text stands.
                Assert.Equal("User aborted.", r.Lookup("USERABORTED", "User aborted."));
                // English is the only language listed as available, which is why the French lookup
                // above returns the caller's text.
                Assert.Equal(new[] { "English" }, r.AvailableLanguages.ToArray());

                RegistryRelated.WriteRegistryItem(UIKey, "Language", "english");
                // Writing the key by itself changes nothing. The shared resource keeps French
                // until ReInit reads the key again.
                Assert.Equal(International.Languages.French, r.SelectedLanguage);
                r.ReInit();
                Assert.Equal(International.Languages.English, r.SelectedLanguage);
                Assert.False(International.FormatNumbersWithComma);
                Assert.Equal("", r.GetLanguageFontName());
                // Japanese gives a font name of its own, while English gives the empty default.
                Assert.NotEqual("", SelectLanguage("Japanese").GetLanguageFontName());
            }
            finally
            {
                SelectLanguage("");
            }
        }

        [Fact]
        public void MissingOrUnknownLanguageSelectsNone()
        {
            Assert.Equal(International.Languages.None, SelectLanguage("").SelectedLanguage);
            Assert.Equal("", GlobalResources.Resource.LanguageAttributeString);
            // An unrecognized stored name selects None, the same as an empty one.
            Assert.Equal(International.Languages.None, SelectLanguage("Klingon").SelectedLanguage);
            SelectLanguage("");
        }
    }
}
