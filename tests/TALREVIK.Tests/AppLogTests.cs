using System;
using System.IO;
using System.Text;
using BelbeRio.Base;
using BelbeRio.Utility;
using Xunit;

namespace TALREVIK.Tests
{
    public class AppLogTests
    {
        /// <summary>
        /// The shared error log may also hold other tests' lines, so a fresh GUID mark picks out
        /// this test's lines.
        /// </summary>
        [Fact]
        public void GlobalLoggerWritesVerboseLinesAndExceptionsToTheErrorLog()
        {
            string sLog = GlobalObjects.GetErrorLogPath();
            string sMark = Guid.NewGuid().ToString("N");
            GlobalObjects.AppLogger.WriteLogVerbose("scan {0} started", sMark);
            GlobalObjects.AppLogger.LogException((int)eLogMsg.MSG130, new InvalidOperationException("nag " + sMark));

            // The log is written as UTF-16, so it is read back with Encoding.Unicode.
            string sText = File.ReadAllText(sLog, Encoding.Unicode);
            Assert.Contains("scan " + sMark + " started", sText);
            // The expected text keeps the logger's exact wording and the MSG130 code it was given.
            Assert.Contains("Error:MSG130===>Exception messge: System.InvalidOperationException: nag " + sMark, sText);
        }

        [Fact]
        public void VerboseOffSkipsVerboseLinesButKeepsExceptionsAndOverwriteReplacesTheFile()
        {
            string sLog = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
            try
            {
                App_Log oLog = new App_Log { bVerboseLogging = false };
                oLog.SetLogPath(sLog);
                oLog.WriteLogVerbose("not written");
                oLog.LogException(new ArgumentException("bad arg"));
                string sText = File.ReadAllText(sLog, Encoding.Unicode);
                Assert.DoesNotContain("not written", sText);
                Assert.Contains("bad arg", sText);

                // With append false the file is replaced, leaving only this line and its newline.
                oLog.WriteToFile("only line", sLog, false);
                Assert.Equal("only line" + Environment.NewLine, File.ReadAllText(sLog, Encoding.Unicode));

                // A path below a file cannot exist; the write must return without throwing, or the
                // test fails.
                oLog.WriteToFile("lost", Path.Combine(sLog, "no", "such", "dir.log"));
            }
            finally
            {
                // Removes the temp log even when an assertion above fails.
                File.Delete(sLog);
            }
        }
    }
}
