using System;
using System.Collections;
using System.Management;
using CalnoRix.WTS;

namespace CalnoRix.TS
{
    /// <summary>
    /// The terminal services sessions of one server.
    /// </summary>
    public class tsSessionsCollection : CollectionBase
    {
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
        }
    }
}
