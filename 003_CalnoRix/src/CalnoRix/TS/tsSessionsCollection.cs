using System;
using System.Collections;
using System.Management;
using CalnoRix.WMI;
using CalnoRix.WTS;

namespace CalnoRix.TS
{
    /// <summary>
    /// The terminal services sessions of one server, with the server's processes when asked for.
    /// </summary>
    public class tsSessionsCollection : CollectionBase
    {
        private tsProcessesCollection _colProcesses;

        /// <summary>
        /// oTerminalService is the server's Win32_TerminalService query; the sessions come from
        /// wtsHelperFunctions.ListSessions.
        /// </summary>
        public tsSessionsCollection(string sServerName, bool bIncludeProcesses, ManagementObjectCollection oTerminalService)
        {
            wtsSession[] arrSessions = wtsHelperFunctions.ListSessions(sServerName);
            if (arrSessions != null)
            {
                foreach (wtsSession oSession in arrSessions)
                    List.Add(oSession);
            }
            if (bIncludeProcesses)
                _colProcesses = new tsProcessesCollection(sServerName, false,
                    wmiHelperFunctions.GetManagementObjectCollection(sServerName, "Win32_Process"));
        }

        public wtsSession this[int index]
        {
            get { return (wtsSession)List[index]; }
        }

        /// <summary>
        /// null unless the processes were included.
        /// </summary>
        public tsProcessesCollection colProcesses
        {
            get { return _colProcesses; }
        }
    }
}
