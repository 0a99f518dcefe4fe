using System;
using System.Diagnostics;
using System.Collections;
using System.ComponentModel;
using System.Management;
using CalnoRix.WTS;
using CalnoRix.API;
using CalnoRix.WMI;
using Microsoft.Win32;

namespace CalnoRix.TS
{
    #region SSPY
    ///<summary>
    /// A class which contains a TS process.
    ///</summary>
    public class tsProcess
    {
        string m_sUserName;
        string m_sUserDomain;	// The user's domain to which it belongs

        CalnoRix.WTS.wtsProcess m_oProcess;
        DateTime m_dtStartTime;

        #region SSPY
        ///<summary>
        /// Creates an array of tsProcess objects from the given server name.
        ///</summary>
        public static tsProcess[] Enum(string sServerName)
        {
            wtsProcess[] tsProc = wtsHelperFunctions.ListProcesses(sServerName);
            tsProcess[] m_TSP = new tsProcess[tsProc.Length];
            for (int i = 0; i < tsProc.Length; i++)
            {
                m_TSP[i] = new tsProcess(tsProc[i]);
            }
            return m_TSP;
        }
        #endregion SSPY

        #region SSPY
        ///<summary>
        /// Initializes an instance of the tsProcess class.
        ///</summary>
        public tsProcess(wtsProcess oProcess)
        {
            m_dtStartTime = DateTime.MinValue;
            m_oProcess = oProcess;
            // Without a SID, sUserName and sUserDomain stay null.
            if (oProcess.oSID != null)
            {
                apiSid2Name2Sid.s_AccountInfo oAccuntInfo = 
                    apiSid2Name2Sid.GetName(null, oProcess.oSID);
                m_sUserDomain = oAccuntInfo.sAuthority;
                m_sUserName = oAccuntInfo.sAccountName;
            }
        }
        #endregion SSPY

        #region SSPY
        ///<summary>
        /// Initializes an instance of the tsProcess class using the created time of the
        /// process to optimize performance when getting the start time of the process.
        ///</summary>
        public tsProcess(wtsProcess oProcess, DateTime dtStartTime)
        {
            m_dtStartTime = DateTime.MinValue;
            m_oProcess = oProcess;
            // A caller-supplied start time avoids the per-process lookup later; passing
            // DateTime.MinValue makes dtStartTime query it lazily anyway.
            m_dtStartTime = dtStartTime;
            if (oProcess.oSID != null)
            {
                apiSid2Name2Sid.s_AccountInfo oAccuntInfo =
                    apiSid2Name2Sid.GetName(null, oProcess.oSID);
                m_sUserDomain = oAccuntInfo.sAuthority;
                m_sUserName = oAccuntInfo.sAccountName;
            }
        }
        #endregion SSPY

        #region SSPY
        ///<summary>
        /// Checks to see whether the machine name is equal to the machine name of the
        /// local machine.
        ///</summary>
        bool bIsLocal
        {
            get
            {
                // Comparison is case-insensitive through ToLower, so "LOCALHOST" or the machine
                // name in any case counts as local.
                if (m_oProcess.sMachine.ToLower() == "localhost" ||
                    m_oProcess.sMachine.ToLower() == "127.0.0.1" ||
                    m_oProcess.sMachine.ToLower() == "." ||
                    m_oProcess.sMachine.ToLower() == Environment.MachineName.ToLower())
                {
                    return true;
                }

                else
                {
                    return false;
                }
            }
        }
        #endregion SSPY

        #region SSPY
        ///<summary>
        /// Gets the user name of the user executing that process.
        ///</summary>
        public string sUserName
        {
            get { return m_sUserName; }
        }
        #endregion SSPY

        #region SSPY
        ///<summary>
        /// Gets the user domain of the user executing that process.
        ///</summary>
        public string sUserDomain
        {
            get { return m_sUserDomain; }
        }
        #endregion SSPY

        #region SSPY
        ///<summary>
        /// Gets the session ID that the process is running under.
        ///</summary>
        public int iSessionID
        {
            get { return m_oProcess.iSessionID; }
        }
        #endregion SSPY

        #region SSPY
        ///<summary>
        /// Gets the PID of the process.
        ///</summary>
        public int iPID
        {
            get { return m_oProcess.iPID; }
        }
        #endregion SSPY

        #region SSPY
        ///<summary>
        /// Gets the name of the process.
        ///</summary>
        public string sProcessName
        {
            get 
            {
                return m_oProcess.sProcName;
            }
        }
        #endregion SSPY

        #region SSPY
        ///<summary>
        /// Gets the start time of the process.
        ///</summary>
        public DateTime dtStartTime
        {
            get
            {
                // DateTime.MinValue marks "not yet fetched", so the lookup runs once and the
                // result is cached for later reads.
                if (m_dtStartTime == DateTime.MinValue)
                {
                    if (bIsLocal)
                    {
                        // Process.GetProcessById is used only for local machines; remote start
                        // times go through WMI instead.
                        m_dtStartTime = Process.GetProcessById(m_oProcess.iPID).StartTime;
                    }

                    else
                    {
                        wmiProcess oProcess = new wmiProcess(m_oProcess.sMachine, m_oProcess.iPID);
                        m_dtStartTime = oProcess.dtCreationTime;
                    }
                }

                return m_dtStartTime;
            }
        }
        #endregion SSPY
    }

    #region SSPY
    ///<summary>
    /// Provides a strongly typed collection for the tsProcess objects.
    ///</summary>
    public class tsProcessesCollection : CollectionBase
    {
        #region SSPY
        private bool bLocal;
        private ManagementObjectCollection wmiObjectCollection;
        private string sServerName;

        ///<summary>
        /// Initializes a new instance of tsProcessesCollection.
        ///</summary>
        public tsProcessesCollection(bool bStartBlank)
        {
            sServerName = Environment.MachineName;

            wtsProcess[] wtsProcesses = wtsHelperFunctions.ListProcesses(Environment.MachineName);

            // When the listing returns null, construction stops early, bLocal stays false and the
            // collection is empty.
            if (wtsProcesses == null)
                return;

            // bLocal is set only after the process listing succeeds, so later calls take the local
            // branch only for a reachable server.
            bLocal = true;

            //If a blank collection is requested
            if (bStartBlank == true)
                return;

            for (int i = 0; i < wtsProcesses.Length; i++)
            {
                this.Add(new tsProcess(wtsProcesses[i]));
            }
        }
        #endregion SSPY

        #region SSPY
        ///<summary>
        /// Initializes a new instance of tsProcessesCollection.
        ///</summary>
        public tsProcessesCollection(string sServerName, bool bStartBlank,
            ManagementObjectCollection wmiMOCProcesses)
        {
            this.sServerName = sServerName;

            wtsProcess[] wtsProcesses = wtsHelperFunctions.ListProcesses(sServerName);

            // The WMI collection is kept for GetFirstProcessCreationTime, which reads creation
            // dates from it in remote mode.
            this.wmiObjectCollection = wmiMOCProcesses;

            if (wtsProcesses == null)
                return;

            bLocal = false;

            //If a blank collection is requested
            if (bStartBlank == true)
                return;

            for (int i = 0; i < wtsProcesses.Length; i++)
            {
                this.Add(new tsProcess(wtsProcesses[i]));
            }
        }
        #endregion SSPY

        #region SSPY
        ///<summary>
        /// Adds an instance of tsProcess to the collection.
        ///</summary>
        public void Add(tsProcess oProcess)
        {
            List.Add(oProcess);
        }
        #endregion SSPY

        #region SSPY
        ///<summary>
        /// Removes an instance of tsProcess from the collection.
        ///</summary>
        public void Remove(tsProcess oProcess)
        {
            List.Remove(oProcess);
        }
        #endregion SSPY

        #region SSPY
        ///<summary>
        /// Gets the tsProcess object in the collection at a zero-based index location.
        ///</summary>
        public tsProcess this[int index]
        {
            get { return (tsProcess)List[index]; }
        }
        #endregion SSPY

        #region SSPY
        ///<summary>
        /// Gets all processes run under a particular session.
        ///</summary>
        public tsProcessesCollection GetProcessesBySession(int iSessionID)
        {
            tsProcessesCollection processes;

            // The result is created with the same local or remote mode, and in remote mode the
            // same WMI collection, so GetFirstProcessCreationTime on it follows the same branch.
            if (bLocal)
                processes = new tsProcessesCollection(true);

            else 
                processes = new tsProcessesCollection(sServerName, true, 
                    wmiObjectCollection);

            foreach (tsProcess process in this)
            {
                if (process.iSessionID == iSessionID)
                {
                    // The same tsProcess instances are shared with this collection, not copied.
                    processes.Add(process);
                }
            }

            return processes;
        }
        #endregion SSPY

        private bool ContainsPID(int iPID)
        {
            foreach (tsProcess process in this)
            {
                if (process.iPID == iPID) return true;
            }
            return false;
        }

        #region SSPY
        ///<summary>
        /// Gets the creation time of the first process that was created.
        ///</summary>
        public DateTime GetFirstProcessCreationTime()
        {
            // When nothing qualifies, DateTime.MaxValue is returned, for example for an empty
            // collection.
            DateTime dtTime = DateTime.MaxValue;

            if (bLocal)
            {
                foreach (tsProcess process in this)
                {
                    // Reading dtStartTime may trigger a lookup per process on the first pass, and
                    // the value is then cached.
                    try
                    {
                        if (process.dtStartTime < dtTime)
                        {
                            dtTime = process.dtStartTime;
                        }
                    }
                    catch (Win32Exception)
                    {
                        // Processes whose start time cannot be read are skipped.
                    }
                    catch (InvalidOperationException)
                    {
                        // The process has exited; skip it.
                    }
                    catch (ArgumentException)
                    {
                        // The process is no longer running; skip it.
                    }
                }
            }

            else
            {
                // In remote mode the earliest time comes from the WMI objects of this collection's
                // processes.
                foreach (ManagementBaseObject wmiObject in wmiObjectCollection)
                {
                    // Only WMI processes whose SessionId is greater than 8 are considered, so
                    // sessions 0 through 8 are skipped.
                    if (Convert.ToInt32(wmiObject["SessionId"]) > 8 && ContainsPID(Convert.ToInt32(wmiObject["ProcessId"])))
                    {
                        if (ManagementDateTimeConverter.ToDateTime((string)wmiObject[
                        "CreationDate"]) < dtTime)
                            dtTime = ManagementDateTimeConverter.ToDateTime((string)
                                wmiObject["CreationDate"]);
                    }
                }
            }

            return dtTime;
        }
        #endregion SSPY
    }
    #endregion SSPY
}
#endregion SSPY
