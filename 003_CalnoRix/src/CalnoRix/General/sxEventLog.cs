using System;
using System.Diagnostics;

namespace CalnoRix.General
{
    /// <summary>
    /// The least severe entry type that is written.
    /// </summary>
    public enum eLoggingLevel
    {
        Information = 0,
        Warning = 1,
        Error = 2
    }

    public class LogOptions
    {
        public bool bEnableDebugView = true;
        public bool bEnableEventLog = true;
        public eLoggingLevel eLoggingLevel = eLoggingLevel.Information;

        /// <summary>
        /// Debug output and event log, every level.
        /// </summary>
        public static LogOptions Default
        {
            get { return new LogOptions(); }
        }
    }

    /// <summary>
    /// Writes entries to the event log and to the debug output, as the options say.
    /// </summary>
    public class sxEventLog
    {
        private const string EVENT_SOURCE = "SecReport";
        private const string EVENT_LOG_NAME = "Application";
        private LogOptions _oOptions;

        public sxEventLog(LogOptions oOptions)
        {
            _oOptions = oOptions;
        }

        public LogOptions Options
        {
            get { return _oOptions; }
            set { _oOptions = value; }
        }

        public void Log(string sMessage, EventLogEntryType eType)
        {
            if (GetLevel(eType) < _oOptions.eLoggingLevel)
                return;
            if (_oOptions.bEnableDebugView)
                sxDebug.WriteLine(EVENT_SOURCE + " " + eType + ": " + sMessage);
            if (_oOptions.bEnableEventLog)
            {
                try
                {
                    // Creating a missing source needs administrative rights; a refused write is
                    // still shown in the debug output.
                    if (!EventLog.SourceExists(EVENT_SOURCE))
                        EventLog.CreateEventSource(EVENT_SOURCE, EVENT_LOG_NAME);
                    EventLog.WriteEntry(EVENT_SOURCE, sMessage, eType);
                }
                catch (Exception ex)
                {
                    sxDebug.WriteLine("Event log write failed: " + ex.Message);
                }
            }
        }

        private static eLoggingLevel GetLevel(EventLogEntryType eType)
        {
            switch (eType)
            {
                case EventLogEntryType.Error:
                case EventLogEntryType.FailureAudit:
                    return eLoggingLevel.Error;
                case EventLogEntryType.Warning:
                    return eLoggingLevel.Warning;
                default:
                    return eLoggingLevel.Information;
            }
        }
    }
}
