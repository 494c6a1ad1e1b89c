/*
 * Writes location logs through the header-then-rows sequence the logger uses and reads them back
 * as a DataTable. The tests check values, times, column names, per-column properties, rows
 * appended as plain text, and empty or foreign files. The header is written in order: part 1 with
 * the row count and start time, one column header for each value column, then part 2, and only
 * then the rows.
 */
using System;
using System.Data;
using System.IO;
using com.PrineRex.Shared.Location;
using Xunit;

namespace WolfSense.Tests.Data
{
    public class LocationFileTests
    {
        /// <summary>
        /// Every row time is written relative to this start.
        /// </summary>
        private static readonly DateTime First = new DateTime(2026, 12, 14, 8, 30, 0);

        // Writes a location the way AlwaysLogRecovery.WriteLocation does.
        private static string WriteLog(double[][] rows, DateTime[] times)
        {
            string path = TestSupport.NewFolder() + "Room.loc";
            Stream s = null;
            BinaryWriter fs = null;
            // CreateNewLocationFile opens the stream and the writer and hands both back through
            // its ref parameters.
            Assert.True(Location.CreateNewLocationFile(path, ref s, ref fs));
            Location site = new Location();
            site.CreateHeaderPart1(fs, rows.Length, First);
            // Only the first column header is written with true.
            site.WriteColumnHeader(fs, true, 2, 3001, 1, 1, 0, "Temperature C(3)");
            site.WriteColumnHeader(fs, false, 2, 3003, 20, 0, 0, "CO2, ppm(3)");
            site.CreateHeaderPart2(fs);
            for (int r = 0; r < rows.Length; r++)
            {
                // Each row is written with both the start and its own time; the text row below
                // shows a row's time read back as seconds from the start.
                site.SerialWrite(fs, First, times[r], rows[r]);
            }
            fs.Close();
            // The writer and the stream are both closed before the file is read.
            s.Close();
            return path;
        }

        [Fact]
        public void WrittenLogReadsBackAsTheSameTable()
        {
            DateTime[] times = { First, First.AddSeconds(30.5), First.AddMinutes(1) };
            // The rows cover a fractional second, a NaN value, a negative value and a large value.
            double[][] rows = { new[] { 21.5, 412.0 }, new[] { 21.25, double.NaN }, new[] { -0.1, 1e6 } };
            string path = WriteLog(rows, times);

            Location loc = new Location();
            // PeekNumRows reports 3 before the table is read.
            Assert.Equal(3, loc.PeekNumRows(path));
            DataTable t = loc.SafeReadSingleDataTable(path);
            loc.Close();

            Assert.Equal(new[] { "Date/Time", "Temperature C(3)", "CO2, ppm(3)" },
                new[] { t.Columns[0].ColumnName, t.Columns[1].ColumnName, t.Columns[2].ColumnName });
            // NumColumns counts the Date/Time column too, so two value columns give 3.
            Assert.Equal(3, loc.NumColumns);
            Assert.Equal(3, loc.NumRows);
            for (int r = 0; r < 3; r++)
            {
                Assert.Equal(times[r], (DateTime)t.Rows[r][0]);
                Assert.Equal(rows[r][0], (double)t.Rows[r][1]);
                Assert.Equal(rows[r][1], (double)t.Rows[r][2]);
            }
            // Column properties are keyed by kind and column name; the header written with 3003
            // and 20 reads back as ProbeID 3, Sensor 3 and Unit 20.
            Assert.Equal("3", t.ExtendedProperties["ProbeID_CO2, ppm(3)"]);
            Assert.Equal("3", t.ExtendedProperties["Sensor_CO2, ppm(3)"]);
            Assert.Equal("20", t.ExtendedProperties["Unit_CO2, ppm(3)"]);
        }

        [Fact]
        public void RowsAppendedAsPlainTextAreRead()
        {
            string path = WriteLog(new[] { new[] { 1.0, 2.0 } }, new[] { First });
            // A row as C's printf appends it, then a row cut short by a log still being written.
            File.AppendAllText(path, "90.250,nan,415.5\n12");

            DataTable t = new Location().SafeReadSingleDataTable(path);
            // The cut-short "12" is dropped, leaving the binary row and the complete text row.
            Assert.Equal(2, t.Rows.Count);
            // The text row's first field is seconds from the start, so 90.250 gives the start plus
            // 90.25 s, and "nan" reads back as NaN.
            Assert.Equal(First.AddSeconds(90.25), (DateTime)t.Rows[1][0]);
            Assert.True(double.IsNaN((double)t.Rows[1][1]));
        }

        [Fact]
        public void EmptyOrForeignFileGivesNullWithAReason()
        {
            string dir = TestSupport.NewFolder();
            File.WriteAllBytes(dir + "Empty.loc", new byte[0]);
            File.WriteAllText(dir + "Other.loc", "not a log\n");
            Location loc = new Location();
            // An empty file gives null and sets ErrorText.
            Assert.Null(loc.SafeReadSingleDataTable(dir + "Empty.loc"));
            Assert.NotEqual("", loc.ErrorText);
            Assert.Null(loc.SafeReadSingleDataTable(dir + "Other.loc"));
            // PeekNumRows gives -1 for a file that is not a log.
            Assert.Equal(-1, loc.PeekNumRows(dir + "Other.loc"));
        }
    }
}
