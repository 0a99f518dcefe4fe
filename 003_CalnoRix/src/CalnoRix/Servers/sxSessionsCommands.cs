/*
 * Loads the sessions of one machine into a sortable binding list and can attach each session's
 * processes. The protocol-based constructors run Init either directly or through InitAsync. Init
 * checks that the protocol is online, lists the sessions, and skips any without a user name, plus
 * listening sessions when RDP-only is set. It indexes the remaining sessions by ID in a hashtable.
 * A thread-pool worker then fetches every process of the machine once and hands each one to the
 * session with the matching ID. Each normal exit from loading raises the optional callback exactly
 * once. The local-only constructor instead lists sessions directly without a protocol and splits
 * processes by session ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Management;
using System.Threading;
using System.ComponentModel;
using CalnoRix.General;
using CalnoRix.Collections;
using CalnoRix.SmartServers;

namespace CalnoRix.Servers
{
    public class sxSessionsCommands : sxCommandsBase
    {
        /// <summary>
        /// Maps session ID to sxSession only while loading; it is cleared once processes are
        /// distributed, or at once when processes are not wanted.
        /// </summary>
        Hashtable sessionByID;
        /// <summary>
        /// Callback raised when loading ends, whether it succeeded or not.
        /// </summary>
        dlgGeneral oInitFinished;

        string s_MachineName;

        CalnoRix.Collections.sxSortableBindingList<sxSession> _List;

        /// <summary>
        /// When true, the availability check passes without a protocol; only the local-machine
        /// constructor sets it.
        /// </summary>
        bool _bIncloreAllRecordsInQuery;
        bool bIncludeProcesses;
        bool bRDPOnly;

        void NotifyInitFinisehd()
        {
            if (this.oInitFinished != null)
            {
                this.oInitFinished();
            }
        }

        /// <summary>
        /// Retrieves WTS Sessions and emlbed in a Collection().
        /// </summary>
        /// 
        protected override void Init()
        {
            base.Init();

            // If the protocol is not online, loading stops here and the callback is raised at once.
            if (CheckAvailabilityReturnValue() == false)
            {
                NotifyInitFinisehd();
                return;
            }

            CalnoRix.WTS.wtsSession[] oSessionArray = null;

            CalnoRix.General.sxDebug.WriteLine("Gets information about terminal services sessions + " + this.s_MachineName);

            try
            {
                // A failure is kept in _sLastError and then handled like an empty result.
                oSessionArray = CalnoRix.WTS.wtsHelperFunctions.ListSessions(this.s_MachineName);
            }
            catch (Exception e_ex)
            {
                this._sLastError = e_ex.Message;
            }

            if (oSessionArray == null)
            {
                NotifyInitFinisehd();
                return;
            }

            for (int i = 0; i < oSessionArray.Length; i++)
            {
                if (this.bRDPOnly)
                {
                    // In RDP-only mode, sessions in the Listen state are skipped.
                    if (oSessionArray[i].eConnectState == CalnoRix.WTS.wtsHelperFunctions.WTS_CONNECTSTATE_CLASS.WTSListen)
                        continue;
                }

                // Sessions with an empty or null user name are skipped in every mode.
                if (oSessionArray[i].sUserName == "" || oSessionArray[i].sUserName == null)
                    continue;

                // Each session starts with its own empty process collection. Hashtable.Add throws
                // on a duplicate session ID before the list is touched.
                this.AddToHash(new sxSession(this.s_MachineName, oSessionArray[i], null, new SmartServers.sxProcessesCommands(this.oRPCProtocol,this.s_MachineName,true)));
            }

            if (this.bIncludeProcesses)
            {
                // Processes arrive on a thread-pool thread, so Init returns before they are
                // attached, and the callback fires from that thread.
                CollectProcessInformation();
            }
            else
            {
                // The ID table is needed only to distribute processes, so it is released here.
                if (sessionByID != null)
                    sessionByID.Clear();
                NotifyInitFinisehd();
            }
        }

        /// <summary>
        /// Collect Sessions only
        /// </summary>
        /// <param name="oRPCProtocol"></param>
        /// <param name="sServerName"></param>
        /// <param name="bIncludeProcesses"></param>
        public sxSessionsCommands(sxRPCProtocol oRPCProtocol, string sServerName, bool bIncludeProcesses)
            : base(oRPCProtocol)
        {
            this.sessionByID = null;
            this.oInitFinished = null;
            this.bRDPOnly = false;

            this._List = new sxSortableBindingList<sxSession>();
            this.s_MachineName = sServerName;
            this._bIncloreAllRecordsInQuery = false;
            this.bIncludeProcesses = bIncludeProcesses;
            // This constructor always loads asynchronously and has no callback.
            InitAsync();
        }

        public sxSessionsCommands(sxRPCProtocol oRPCProtocol, string sServerName, bool bIncludeProcesses, bool bAsync)
            : base(oRPCProtocol)
        {
            this.sessionByID = null;
            this.oInitFinished = null;
            this.bRDPOnly = false;

            this._List = new sxSortableBindingList<sxSession>();
            this.s_MachineName = sServerName;
            this._bIncloreAllRecordsInQuery = false;
            this.bIncludeProcesses = bIncludeProcesses;

            if (bAsync)
                InitAsync();
            else
                Init();
        }

        public sxSessionsCommands(sxRPCProtocol oRPCProtocol, string sServerName, bool bIncludeProcesses, bool bAsync, bool bRDPOnly, dlgGeneral OnInitFinished)
            : base(oRPCProtocol)
        {
            this.sessionByID = null;
            this.oInitFinished = OnInitFinished;
            

            this._List = new sxSortableBindingList<sxSession>();
            this.s_MachineName = sServerName;
            this._bIncloreAllRecordsInQuery = false;
            this.bIncludeProcesses = bIncludeProcesses;
            this.bRDPOnly = bRDPOnly;

            if (bAsync)
                InitAsync();
            else
                Init();
        }

        /// <summary>
        /// Sets only the machine name; no sessions load, and the list stays empty until Add is
        /// called.
        /// </summary>
        public sxSessionsCommands(string sServerName)
        {
            this.sessionByID = null;
            this.oInitFinished = null;
            this.bRDPOnly = false;

            this._List = new sxSortableBindingList<sxSession>();
            this.s_MachineName = sServerName;
        }

        /// <summary>
        /// Collects local server sessions. Does not initialise Users
        /// </summary>
        public sxSessionsCommands(bool bIncludeProcesses)
        {
            this.sessionByID = null;
            this.oInitFinished = null;
            this.bRDPOnly = false;

            this.s_MachineName = System.Environment.MachineName;
            this._bIncloreAllRecordsInQuery = true;

            sxProcessesCommands poProcessesCommands = null;
            sxProcessesCommands poSubProcessCommands = null;
            CalnoRix.WTS.wtsSession[] oSessionArray = null;


            // Exceptions from the listing are not caught here and reach the constructor's caller.
            oSessionArray = CalnoRix.WTS.wtsHelperFunctions.ListSessions(System.Environment.MachineName);
            if (oSessionArray == null)
                return;

            if (bIncludeProcesses)
            {
                poProcessesCommands = new sxProcessesCommands(false);
            }

            this._List = new sxSortableBindingList<sxSession>();

            for (int i = 0; i < oSessionArray.Length; i++)
            {
                if (bIncludeProcesses)
                {
                    // Takes this session's subset of the single machine-wide query. Without
                    // processes the variable stays null, so CollectProcess ignores input for these
                    // sessions.
                    poSubProcessCommands = poProcessesCommands.GetProcessesBySession(oSessionArray[i].iID);
                }

                // Unlike Init, this path adds every session, including those without a user, and
                // does not fill the ID table.
                Add(new sxSession(System.Environment.MachineName, oSessionArray[i], null, poSubProcessCommands));
            }
        }

        //##############################################################################
        #region Methods

        /// <summary>
        /// Adds a new Session
        /// </summary>
        /// <param name="oSession"></param>
        public void Add(sxSession oSession)
        {
            this._List.Add(oSession);
        }

        /// <summary>
        /// Adds a new Session
        /// </summary>
        /// <param name="oSession"></param>
        public void AddToHash(sxSession oSession)
        {
            if (this.sessionByID == null)
            {
                this.sessionByID = new Hashtable();
            }

            // The table is updated first, so a duplicate ID throws before the list is changed.
            this.sessionByID.Add(oSession.ID, oSession);
            this._List.Add(oSession);
        }

        /// <summary>
        /// Remove a session from the list
        /// </summary>
        /// <param name="oSession"></param>
        public void Remove(sxSession oSession)
        {
            // Removes only from the list; the ID table is left as it is.
            this._List.Remove(oSession);
        }


        private void AtCollectProcessInformation(object o)
        {
            if (this.sessionByID != null)
            {
                // One query fetches all processes on the machine, which are then routed by
                // iSessionID.
                sxProcessesCommands poCommands = new SmartServers.sxProcessesCommands(this.oRPCProtocol,this.s_MachineName,false);

                foreach (sxProcess pop in poCommands.List)
                {
                    try
                    {
                        // A missing key gives null, so processes of skipped sessions are dropped.
                        sxSession sess = (sxSession)this.sessionByID[pop.iSessionID];

                        if (sess == null)
                            continue;

                        sess.CollectProcess(pop);
                    }
                    catch (Exception e_ex)
                    {
                        // A failure for one process is recorded and the loop goes on; only the
                        // last error is kept.
                        this._sLastError = String.Format(libCalnoRixCommon.Properties.Resources.ErrorProcessSessionDestinction,
                            pop.sProcessName,pop.iSessionID.ToString(),e_ex.Message);
                    }
                }

                this.sessionByID.Clear();
            }

            NotifyInitFinisehd();
        }

        private void CollectProcessInformation()
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(AtCollectProcessInformation));
        }

        private bool CheckAvailabilityReturnValue()
        {
            this._sLastError = "";
            // The local-machine mode bypasses the protocol check.
            if (this._bIncloreAllRecordsInQuery)
                return true;

            if (this.oRPCProtocol == null)
                return false;

            // Only the ONLINE status counts as available; any other status records
            // ErrorAvailability.
            if (this.oRPCProtocol.eAvailabilityStatus == sxProtocolBase.e_Availability_Status.ONLINE)
                return true;

            this._sLastError = libCalnoRixCommon.Properties.Resources.ErrorAvailability;
            return false;
        }


        #endregion

        sxRPCProtocol oRPCProtocol
        {
            // Casts the base class's protocol; it is null when none was given.
            get { return (sxRPCProtocol)this._oProtocolBase; }
        }
        #region Properties
        public BindingList<sxSession> List
        {
            get { return this._List; }
        }
        public sxSession this[int index]
        {
            // Indexes by position in the list, not by session ID.
            get { return this.List[index]; }
        }
        public string sMachine
        {
            get
            {
                return this.s_MachineName;
            }
        }

        #endregion
    }

}
