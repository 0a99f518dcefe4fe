using System;
using System.Diagnostics;

namespace CalnoRix.General
{
    /// <summary>
    /// Debug output and exception-chain text. GetRecursiveException is also an extension on
    /// Exception (ex.GetRecursiveException(" . ")).
    /// </summary>
    public static class sxDebug
    {
        /// <summary>
        /// The messages of the exception and of all its inner exceptions, each followed by the
        /// separator.
        /// </summary>
        public static string GetRecursiveException(this Exception ex, string sSeperator)
        {
            if (ex == null)
                return string.Empty;
            return ex.Message + sSeperator + GetRecursiveException(ex.InnerException, sSeperator);
        }

        public static string GetRecursiveException(this Exception ex)
        {
            return GetRecursiveException(ex, Environment.NewLine);
        }

        /// <summary>
        /// Writes the line to the attached debug listeners (DebugView on Windows).
        /// </summary>
        public static void WriteLine(string sMessage)
        {
            Trace.WriteLine(sMessage);
        }
    }
}
