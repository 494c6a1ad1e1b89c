/*
 * Checks WolfErrorLog's filtering by level, the level prefixes it writes, and AutoCleanUp's size
 * rotation, each on a log file in its own new folder. The level is compared when Log is called, so
 * changing LogLevel affects only messages logged after the change.
 */
using System.IO;
using com.PrineRex.Utilities;
using Xunit;

namespace WolfSense.Tests.Utilities
{
    public class WolfErrorLogTests
    {
        [Fact]
        public void ErrorsOnlyDropsDebugMessagesAndDebugKeepsThem()
        {
            string file = TestSupport.NewFolder() + "log.txt";
            WolfErrorLog log = new WolfErrorLog(WolfErrorLog.LogMessageLevel.ErrorsOnly, file, "TEST");
            log.Log(WolfErrorLog.ErrorMessageLevel.Debug, "hidden");
            log.Log(WolfErrorLog.ErrorMessageLevel.Error, "shown");
            log.LogLevel = WolfErrorLog.LogMessageLevel.Debug;
            log.Log(WolfErrorLog.ErrorMessageLevel.Debug, "detail");

            string text = File.ReadAllText(file);
            Assert.DoesNotContain("hidden", text);
            Assert.Contains("Error: @", text);
            // An error line carries an "Error: @" prefix, then the source tag in parentheses
            // before the text, and ends in CRLF.
            Assert.Contains("(TEST) shown\r\n", text);
            Assert.Contains("(TEST) detail", text);
        }

        [Fact]
        public void ALogOverTwentyThousandBytesIsRotatedToTheBackup()
        {
            string dir = TestSupport.NewFolder();
            string file = dir + "log.txt";
            // At 20001 bytes the log is one byte over the limit. The existing backup is there to
            // show what happens to it when rotation runs.
            File.WriteAllText(file, new string('x', 20001));
            File.WriteAllText(dir + "log_bk.txt", "old backup");

            WolfErrorLog log = new WolfErrorLog(WolfErrorLog.LogMessageLevel.ErrorsOnly, file, "TEST");
            log.AutoCleanUp();
            Assert.False(File.Exists(file));
            // The backup now holds the rotated log's 20001 bytes, so the old backup text was
            // replaced.
            Assert.Equal(20001, new FileInfo(dir + "log_bk.txt").Length);

            // Exactly 20000 bytes is not over the limit, so the file stays where it is.
            File.WriteAllText(file, new string('x', 20000));
            log.AutoCleanUp();
            Assert.True(File.Exists(file));
        }

        [Fact]
        public void TheOtherLevelNamesAreTheSameLevels()
        {
            string file = TestSupport.NewFolder() + "log.txt";
            // INFO_ONLY keeps info, error and fatal lines and drops VERBOSE and Testing messages.
            WolfErrorLog log = new WolfErrorLog(WolfErrorLog.LogMessageLevel.INFO_ONLY, file, "TEST");
            log.Log(WolfErrorLog.ErrorMessageLevel.VERBOSE, "hidden");
            log.Log(WolfErrorLog.ErrorMessageLevel.Testing, "hidden too");
            log.Log(WolfErrorLog.ErrorMessageLevel.Error_Info, "kept");
            log.Log(WolfErrorLog.ErrorMessageLevel.ERROR, "failed");
            log.Log(WolfErrorLog.ErrorMessageLevel.Critical, "down");

            string text = File.ReadAllText(file);
            Assert.DoesNotContain("hidden", text);
            Assert.Contains("Info: @", text);
            Assert.Contains("Error: @", text);
            Assert.Contains("Fatal: @", text);
            // The two names are one enum value, which is why VERBOSE is filtered with the debug
            // messages.
            Assert.Equal(WolfErrorLog.LogMessageLevel.Debug, WolfErrorLog.LogMessageLevel.VERBOSE);
        }
    }
}
