using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using CalnoRix.General;
using Xunit;

namespace SecReport.Tests.Library
{
    // L4: general helpers
    public class GeneralTests
    {
        [Fact]
        public void CommandLineArgs_KeepValuesWithoutEnclosingQuotes()
        {
            sxCommandLineArgs oArgs = new sxCommandLineArgs(new[] { "-a", "1", "/b:two", "--c='x y'", "-flag", "/D=\"q\"", "-path", @"C:\data" });
            Assert.Equal("1", oArgs["a"]);
            Assert.Equal("two", oArgs["b"]);
            Assert.Equal("x y", oArgs["c"]);
            Assert.Equal("true", oArgs["flag"]);
            Assert.Equal("q", oArgs["d"]);
            Assert.Equal(@"C:\data", oArgs["path"]);
            Assert.Null(oArgs["missing"]);
        }

        [Fact]
        public void CMDProcess_ReportsOutputAndExitText()
        {
            // Runs sh -c with the script, which ends with exit 3, and returns the lines reported
            // until a little after the exit text.
            List<string> Run(string sScript)
            {
                List<string> lstLines = new List<string>();
                ManualResetEvent oExited = new ManualResetEvent(false);
                CMDProcess oProc = new CMDProcess("/bin/sh", "-c \"" + sScript + "\"");
                oProc.evntProcessOutput += (sText, bError) =>
                {
                    lock (lstLines) lstLines.Add((bError ? "E:" : "O:") + sText);
                    if (sText.StartsWith(CalnoRix.General.Localization.LocalizationManager.tr_CMDPROC_EXIT_ERROR)) oExited.Set();
                };
                oProc.Start();
                Assert.True(oExited.WaitOne(10000));
                Thread.Sleep(200);
                lock (lstLines) return new List<string>(lstLines);
            }

            List<string> lstHello = Run("echo hello; exit 3");
            Assert.Contains("O:hello", lstHello);
            Assert.Contains("E:" + CalnoRix.General.Localization.LocalizationManager.tr_CMDPROC_EXIT_ERROR + "3", lstHello);

            // More error output than a pipe holds, before the last output line, still runs to the end.
            Assert.Contains("O:done", Run("yes error | head -c 200000 >&2; echo done; exit 3"));
        }

        [Fact]
        public void FormatAndCaseInsensitiveStrings()
        {
            Assert.Equal("a  b", sxFormatString.FormatWith("a {0} b", new object[] { null }));
            Assert.Equal("Timed Out", sxFormatString.AddSpaceBeforeCapital("TimedOut"));
            Assert.True(new sxCaseInsensitiveString("ABC") == "abc");
            Dictionary<sxCaseInsensitiveString, int> dict = new Dictionary<sxCaseInsensitiveString, int>();
            dict.Add(new sxCaseInsensitiveString("Key"), 1);
            Assert.True(dict.ContainsKey(new sxCaseInsensitiveString("KEY")));
        }

        [Fact]
        public void Debug_GetRecursiveExceptionJoinsTheChain()
        {
            Exception ex = new Exception("outer", new InvalidOperationException("inner"));
            Assert.Equal("outer . inner . ", ex.GetRecursiveException(" . "));
            Assert.Equal("outer" + Environment.NewLine + "inner" + Environment.NewLine, sxDebug.GetRecursiveException(ex));
        }

        private class Capture : TraceListener
        {
            public List<string> lst = new List<string>();
            public override void Write(string message) { }
            public override void WriteLine(string message) { lock (lst) lst.Add(message); }
        }

        [Fact]
        public void EventLog_WritesOnlyFromItsLevelToTheDebugOutput()
        {
            Capture oCapture = new Capture();
            Trace.Listeners.Add(oCapture);
            try
            {
                LogOptions oOptions = new LogOptions();
                oOptions.bEnableEventLog = false;
                oOptions.eLoggingLevel = eLoggingLevel.Warning;
                sxEventLog oLog = new sxEventLog(oOptions);
                oLog.Log("info-" + GetHashCode(), EventLogEntryType.Information);
                oLog.Log("warn-" + GetHashCode(), EventLogEntryType.Warning);
                oLog.Options = LogOptions.Default;
                oLog.Options.bEnableDebugView = false;
                oLog.Options.bEnableEventLog = false;
                oLog.Log("off-" + GetHashCode(), EventLogEntryType.Error);
                lock (oCapture.lst)
                {
                    Assert.DoesNotContain(oCapture.lst, s => s.Contains("info-" + GetHashCode()));
                    Assert.Contains(oCapture.lst, s => s.Contains("warn-" + GetHashCode()));
                    Assert.DoesNotContain(oCapture.lst, s => s.Contains("off-" + GetHashCode()));
                }
            }
            finally
            {
                Trace.Listeners.Remove(oCapture);
            }
        }
    }
}
