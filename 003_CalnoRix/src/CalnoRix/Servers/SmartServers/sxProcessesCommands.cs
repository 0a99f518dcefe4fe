using System;
using System.ComponentModel;
using CalnoRix.API;
using CalnoRix.Servers;
using CalnoRix.WTS;

namespace CalnoRix.SmartServers
{
    /// <summary>
    /// One process of a server, as listed by the terminal services API.
    /// </summary>
    public class sxProcess
    {
        private wtsProcess _oProcess;
        private string _sUserName;

        public sxProcess(wtsProcess oProcess)
        {
            _oProcess = oProcess;
        }

        public int iSessionID
        {
            get { return _oProcess.iSessionID; }
        }

        public string sProcessName
        {
            get { return _oProcess.sProcName; }
        }

        /// <summary>
        /// The account the process runs as; empty when it has no SID or the SID cannot be resolved.
        /// </summary>
        public string sUserName
        {
            get
            {
                if (_sUserName == null)
                {
                    _sUserName = "";
                    try
                    {
                        if (_oProcess.oSID != null)
                            _sUserName = apiSid2Name2Sid.GetName(null, _oProcess.oSID).sAccountName;
                    }
                    catch (Exception)
                    {
                    }
                }
                return _sUserName;
            }
        }

        /// <summary>
        /// Ends the process through WMI on its server.
        /// </summary>
        public void Kill()
        {
            wtsHelperFunctions.wmiKillProcess(_oProcess.sMachine, _oProcess.iPID);
        }
    }

    /// <summary>
    /// The processes of a server (or of one of its sessions), for binding to grids.
    /// </summary>
    public class sxProcessesCommands : sxCommandsBase
    {
        private const int ALL_SESSIONS = -1;
        private BindingList<sxProcess> _List = new BindingList<sxProcess>();

        /// <summary>
        /// The processes of the local computer; with bStartBlank the list starts empty.
        /// </summary>
        public sxProcessesCommands(bool bStartBlank)
        {
            if (!bStartBlank)
                Load(Environment.MachineName, ALL_SESSIONS);
        }

        /// <summary>
        /// The processes of sServerName; with bStartBlank the list starts empty.
        /// </summary>
        public sxProcessesCommands(sxRPCProtocol oRPCProtocol, string sServerName, bool bStartBlank)
            : this(oRPCProtocol, sServerName, bStartBlank, ALL_SESSIONS)
        {
        }

        /// <summary>
        /// The processes of session iSessionID on sServerName.
        /// </summary>
        public sxProcessesCommands(sxRPCProtocol oRPCProtocol, string sServerName, bool bStartBlank, int iSessionID)
            : base(oRPCProtocol)
        {
            if (!bStartBlank)
                Load(sServerName, iSessionID);
        }

        private void Load(string sServerName, int iSessionID)
        {
            wtsProcess[] arrProcesses = wtsHelperFunctions.ListProcesses(sServerName);
            if (arrProcesses == null)
                return;
            foreach (wtsProcess oProcess in arrProcesses)
            {
                if (iSessionID == ALL_SESSIONS || oProcess.iSessionID == iSessionID)
                    _List.Add(new sxProcess(oProcess));
            }
        }

        public void Add(sxProcess oProcess)
        {
            _List.Add(oProcess);
        }

        /// <summary>
        /// A new collection holding the processes of this one that run in session iSessionID.
        /// </summary>
        public sxProcessesCommands GetProcessesBySession(int iSessionID)
        {
            sxProcessesCommands oRet = new sxProcessesCommands(oRPCProtocol, null, true);
            foreach (sxProcess oProcess in _List)
            {
                if (oProcess.iSessionID == iSessionID)
                    oRet.Add(oProcess);
            }
            return oRet;
        }

        public BindingList<sxProcess> List
        {
            get { return _List; }
        }

        public sxRPCProtocol oRPCProtocol
        {
            get { return (sxRPCProtocol)_oProtocolBase; }
        }

        /// <summary>
        /// The first process of that name (case ignored); null when there is none.
        /// </summary>
        public sxProcess this[string sProcessName]
        {
            get
            {
                foreach (sxProcess oProcess in _List)
                {
                    if (string.Compare(oProcess.sProcessName, sProcessName, true) == 0)
                        return oProcess;
                }
                return null;
            }
        }
    }
}
