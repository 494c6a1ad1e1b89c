/*
 * Checks Parser's number and date reading, StringRelated's display names, span formats and name
 * sequencing, and FileRelated's file name rules. Most facts are pure string work. The sequencing
 * fact uses a fresh folder so that the .loc files it creates decide the next name.
 */
using System;
using System.IO;
using com.PrineRex.Utilities;
using Xunit;

namespace WolfSense.Tests.Utilities
{
    public class TextAndNumberTests
    {
        /// <summary>
        /// A lone comma is a decimal mark in 12,5 and 0,125 but a thousands mark in 1,013. When
        /// both marks appear, the later one is the decimal mark, and surrounding spaces are
        /// ignored.
        /// </summary>
        [Theory]
        [InlineData("12.5", 12.5)]
        [InlineData("12,5", 12.5)]
        [InlineData("1,013.25", 1013.25)]
        [InlineData("1.013,25", 1013.25)]
        [InlineData("0,125", 0.125)]
        [InlineData("1,013", 1013)]
        [InlineData(" -3 ", -3)]
        public void AutoSenseDoubleReadsEitherDecimalMark(string text, double expected)
        {
            // The comparison uses 9 decimal places, so binary rounding of the parsed value does
            // not fail it.
            Assert.Equal(expected, Parser.AutoSenseDouble(text), 9);
        }

        [Fact]
        public void UnreadableNumbersAndDatesThrow()
        {
            Assert.Throws<FormatException>(() => Parser.AutoSenseDouble("abc"));
            // WolfCoreDouble accepts only a point as the decimal mark, unlike AutoSenseDouble.
            Assert.Throws<FormatException>(() => Parser.WolfCoreDouble("2,0"));
            Assert.Throws<FormatException>(() => Parser.AutoDate("not a date"));
            Assert.Equal(2.0, Parser.WolfCoreDouble("2.0"));
        }

        [Fact]
        public void DatesWrittenByFormatDateTimeAreReadBackAndMakeFileNames()
        {
            DateTime when = new DateTime(2026, 12, 14, 1, 42, 7);
            string text = StringRelated.FormatDateTime(when);
            Assert.Equal(when, Parser.AutoDate(text));
            // FormatDateTime output contains colons, which IsSafeName rejects (as the a:b case
            // below shows), so the file name uses dashes in their place.
            Assert.True(FileRelated.IsSafeName("Log " + text.Replace(":", "-")));
            Assert.Equal(new DateTime(2020, 1, 1, 12, 0, 0), Parser.AutoDate("January 1, 2020 12:00PM"));
        }

        [Fact]
        public void LocationNamesForDisplay()
        {
            string loc = "C:\\Data\\Site1\\Location1.loc";
            Assert.Equal("Location1", StringRelated.SensibleLocationName(loc));
            Assert.Equal("Site1\\Location1", StringRelated.SensibleSiteAndLocationName(loc));
            // With a 20-character limit, the start is cut and replaced by three dots. The result
            // is exactly 20 characters, and the forward slashes of the input come out as a
            // backslash.
            Assert.Equal("...te Name\\Location1", StringRelated.SensibleSiteAndLocationName("/d/A Long Site Name/Location1.loc", 20));
            Assert.Equal("Site1\\Location1.loc", StringRelated.RemoveRootPath(loc, "C:\\Data\\"));
            Assert.Equal("Site1", DirectoryRelated.GetLastPath(DirectoryRelated.GetPath(loc)));
            Assert.False(FileRelated.IsSafeName("a:b"));
            Assert.Equal("a_b", FileRelated.MakeSafeName("a:b"));
        }

        [Fact]
        public void NextNamesSkipLocationsThatExist()
        {
            string root = TestSupport.NewFolder();
            Directory.CreateDirectory(root + "Site1");
            File.WriteAllText(root + "Site1/Location1.loc", "");
            File.WriteAllText(root + "Site1/Location2.loc", "");
            // Location1 and Location2 exist, so the next free number is 3, and the full path is
            // kept.
            Assert.Equal(root + "Site1/Location3.loc", StringRelated.AutoIncrementLocationName(root + "Site1/Location1.loc"));
            Assert.Equal("Location3", StringRelated.NextNameInSequence(root, "Location1"));
            Assert.Equal("Outdoor Air", StringRelated.NextNameInSequence(root, "Outdoor Air"));
            File.WriteAllText(root + "Site1/Outdoor Air.loc", "");
            // A name without a number is returned as is until a location with that name exists.
            // After that it gets " 2" appended.
            Assert.Equal("Outdoor Air 2", StringRelated.NextNameInSequence(root, "Outdoor Air"));
        }

        [Fact]
        public void SpansAreWrittenInTheirLargestWholeUnit()
        {
            Assert.Equal("1 minute", StringRelated.FormatEvenSpan(TimeSpan.FromSeconds(60)));
            // Ninety seconds is not a whole minute, so the span stays in seconds.
            Assert.Equal("90 seconds", StringRelated.FormatEvenSpan(TimeSpan.FromSeconds(90)));
            Assert.Equal("2 hr", StringRelated.FormatEvenSpan_short(TimeSpan.FromHours(2)));
            Assert.Equal("1:04:07", StringRelated.FormatSpan(new TimeSpan(1, 4, 7), false));
        }
    }
}
