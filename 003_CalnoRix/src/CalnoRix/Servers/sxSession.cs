/*
 * Wraps one terminal services session on a named server together with an optional collection of
 * that session's processes, and turns the session data into values for display: name, state,
 * client, idle time, icon and process counts. Most properties read straight through to the
 * wtsSession held in oSession and fall back to null, DateTime.MinValue, TimeSpan.MaxValue, an
 * empty string or false when it is null or a read throws. The process collection is passed in at
 * construction, rebuilt by RefreshProcess, or filled one process at a time through CollectProcess.
 * The idle values build on each other: dtLastInputTime feeds tsIdleTime, which feeds sIdleTime.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Security.Principal;
using System.Collections.Generic;
using CalnoRix.General;

namespace CalnoRix.Servers
{
    //##############################################################################
    #region cSession : TS Session Abstraction

    /// <summary>
    /// A Session on a GLOBALsystem/Host.
    ///   A Session is attached to an IDLE or RDP Process
    /// </summary>
    public class sxSession
    {
        #region Members

        /// <summary>
        /// Shared by every instance; oImage hands out one of these two icons, and this class never
        /// assigns them itself.
        /// </summary>
        public static System.Drawing.Icon UserIcon;
        public static System.Drawing.Icon CurrentUserIcon;
        CalnoRix.WTS.wtsSession oSession;

        /// <summary>
        /// A null server name counts as the local machine in _bIsLocal.
        /// </summary>
        protected string _sServerName;

        CalnoRix.DS.dsUser oUser;

        CalnoRix.SmartServers.sxProcessesCommands c_Processes;

        DateTime _LastAccessTime;
        #endregion

        //##############################################################################
        #region Constructors

        /// <summary>
        /// Creates a session on the given server
        /// </summary>
        public sxSession(string sServerName,CalnoRix.WTS.wtsSession oSession, CalnoRix.DS.dsUser oUser, CalnoRix.SmartServers.sxProcessesCommands colProcesses)
        {
            // No argument is checked here; the null checks live in the individual properties, and
            // ID, User and sState have none.
            this._sServerName = sServerName;
            this.oSession = oSession;
            this.oUser = oUser;
            this.c_Processes = colProcesses;
        }

        #endregion

        //##############################################################################
        #region Methods

        /// <summary>
        /// Refreshes Proesses and sub-processes
        /// </summary>
        public virtual void RefreshProcess()
        {
            // The protocol is read from the existing collection, so c_Processes must be non-null
            // before this call; the new collection is scoped to this session's ID.
            this.c_Processes = new CalnoRix.SmartServers.sxProcessesCommands(c_Processes.oRPCProtocol,this._sServerName,false,this.ID);
        }

        /// <summary>
        /// Kills a process
        /// </summary>
        /// <param name="sProcessName"></param>
        public virtual void KillProcess(string sProcessName)
        {
            try
            {
                // A name that is not found gives null and nothing is killed; exceptions from the
                // lookup or from Kill reach the caller.
                CalnoRix.SmartServers.sxProcess oBaseProcess = this.ProcessCommands[sProcessName];
                if (oBaseProcess != null)
                    oBaseProcess.Kill();
            }
            catch (Exception loEx)
            {
                throw loEx;
            }
        }


        /// <summary>
        /// Collect Processes for the current Sesssion
        /// </summary>
        /// <param name="oProcess"></param>
        public void CollectProcess(CalnoRix.SmartServers.sxProcess oProcess)
        {
            // A session built without a process collection drops collected processes instead of
            // failing.
            if (this.c_Processes == null)
                return;

            this.c_Processes.Add(oProcess);
        }

        //##############################################################################
        #region Support


        protected bool _bIsLocal
        {
            get
            {
                // Compared case-insensitively, so server "SRV01" on machine "srv01" counts as
                // local.
                return ((_sServerName == null) || (_sServerName.ToLower() == Environment.MachineName.ToLower()));
            }
        }

        #endregion

        #endregion


        #region Properties
        public DateTime dtStartTime
        {
            // Returns _LastAccessTime, which no member of this class assigns.
            get { return this._LastAccessTime; }
        }
        public BindingList<SmartServers.sxProcess> Processes
        {
            get
            {
                if (this.c_Processes == null)
                    return null;
                return this.c_Processes.List;
            }
        }

        public SmartServers.sxProcessesCommands ProcessCommands
        {
            get
            {
                return c_Processes;
            }
        }

        public string Name
        {
            get
            {
                if (this.oSession == null)
                    return null;
                return this.oSession.sSessionName;
            }
        }


        public string State
        {
            get
            {
                if (this.oSession == null)
                    return null;
                // Drops the three-character prefix of the enum name, so WTSActive becomes "Active"
                // and WTSDisconnected becomes "Disconnected".
                return this.oSession.eConnectState.ToString().Substring(3);
            }
        }
        

        /// <summary>
        /// Session ID
        /// </summary>
        public virtual int ID
        {
            get { return this.oSession.iID; }
        }

        /// <summary>
        /// Session User
        /// </summary>
        public virtual string User
        {
            get { return this.oSession.sUserDomain + "\\" + this.oSession.sUserName; }
        }

        /// <summary>
        /// Session User's SID
        /// </summary>
        public virtual SecurityIdentifier oSID
        {
            get
            {
                if (this.oSession == null)
                    return null;

                string sDomain_User_Name = this.oSession.sUserDomain + "\\" + this.oSession.sUserName;

                try
                {
                    CalnoRix.API.apiSid2Name2Sid.s_AccountInfo oAccountInfo = CalnoRix.API.apiSid2Name2Sid.GetSID(sDomain_User_Name, null);
                    return oAccountInfo.oSID;
                }
                catch (Exception e_ex)
                {
                    // Wraps any lookup failure so the message carries the account name and the
                    // original exception becomes the inner exception.
                    throw new Exception("Session Object: Unabled to retrive " + sDomain_User_Name + " SID. Error: ", e_ex);
                }
            }
        }

        /// <summary>
        /// Session Client Network Address
        /// </summary>
        public string sClientAddress
        {
            get
            {
                if (this.oSession == null)
                    return null;
                // Only a null session is handled here; a null oClientIP would throw to the caller.
                return this.oSession.oClientIP.ToString();
            }
        }

        /// <summary>
        /// Session Client Name
        /// </summary>
        public string sClientName
        {
            get
            {
                if (this.oSession == null)
                    return null;
                return this.oSession.sClientName.ToString();
            }
        }
 
        /// <summary>
        /// Session Idle Since (Last User Input Time, Disconnection Time...)
        /// </summary>
        public DateTime dtLastInputTime
        {
            get
            {
                try
                {
                    if (this.oSession == null)
                        return DateTime.MinValue;

                    else if (this.oSession.eConnectState == CalnoRix.WTS.wtsHelperFunctions.WTS_CONNECTSTATE_CLASS.WTSDisconnected)
                       return this.oSession.DisconnectTime;

                    return this.oSession.LastInputTime;
                }
                catch
                {
                    // Any read failure gives MinValue, which tsIdleTime treats as an unknown time.
                    return DateTime.MinValue;
                }
            }
        }

        /// <summary>
        /// Time Idle (Last User Input Time, Disconnection Time...)
        /// </summary>
        public TimeSpan tsIdleTime
        {
            get
            {
                try
                {
                    if (this.oSession == null)
                        return TimeSpan.MaxValue;

                    DateTime dtLastInput = this.dtLastInputTime;
                    // An unknown last input is turned into the MaxValue sentinel, which sIdleTime
                    // shows as an empty string.
                    if (dtLastInput == DateTime.MinValue)
                        return TimeSpan.MaxValue;

                    // Both times come from the session object, so the result does not depend on
                    // the local clock.
                    return this.oSession.CurrentTime - dtLastInput;
                }
                catch
                {
                    return TimeSpan.MaxValue;
                }
            }
        }

        /// <summary>
        /// Time Idle (Last User Input Time, Disconnection Time...)
        /// </summary>
        public string sIdleTime
        {
            get
            {
                try
                {
                    TimeSpan tsIdle = this.tsIdleTime;
                    if (tsIdle == TimeSpan.MaxValue)
                        return "";

                    // TimeSpan text looks like "d.hh:mm:ss.fffffff", where the day and fraction
                    // parts are optional.
                    string sRet = tsIdle.ToString();
                    int pos = sRet.LastIndexOf('.');
                    // The fraction is cut only when the last '.' comes after the last ':'. For
                    // example, "1.02:03:04.5000000" becomes "1.02:03:04", while "1.02:03:04" keeps
                    // its day separator.
                    if (pos >= 0 && pos >= sRet.LastIndexOf(':'))
                        return sRet.Substring(0, pos);

                    return sRet;
                }
                catch
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// User or Current user Icon
        /// </summary>
        public System.Drawing.Icon oImage
        {
            get
            {
                try
                {
                    // Picks the icon from bIsCurrentUser; an exception falls back to UserIcon.
                    if (this.bIsCurrentUser)
                        return sxSession.CurrentUserIcon;
                    else
                        return sxSession.UserIcon;
                }
                catch
                {
                    return sxSession.UserIcon;
                }

            }
        }

        /// <summary>
        /// Current Session belongs to current user
        /// </summary>
        public bool bIsCurrentUser
        {
            get
            {
                try
                {
                    // A session on a remote server never counts as the current user's.
                    if (this._bIsLocal == false)
                        return false;

                    string u = Environment.GetEnvironmentVariable("USERNAME");
                    string d = Environment.GetEnvironmentVariable("USERDOMAIN");
                    // Builds USERDOMAIN\USERNAME from this process's environment and compares it
                    // with User, ignoring case.
                    string us = d + "\\" + u;
                    return (us.ToLower() == this.User.ToLower());
                }
                catch
                {
                    return false;
                }

            }
        }

        /// <summary>
        /// Displayed state of the session
        /// </summary>
        public virtual string sState
        {
            get
            {
                // Gives the same text as State but does not check for a null session.
                string sProp = this.oSession.eConnectState.ToString();
                string sState = sProp.Substring(3);
                return sState;
            }

        }


        /// <summary>
        /// Indicates if we are on a session that is RDP and active
        /// </summary>
        /// <returns></returns>
        public virtual bool bCanBeRemotelyControled
        {
            get
            {
                try
                {
                    // All three conditions must hold: not the caller's own session, active, and a
                    // name containing "rdp-tcp" such as "RDP-Tcp#3". Any exception gives false.
                    if (this.bIsCurrentUser == true)
                        return false;

                    if (this.oSession.eConnectState != CalnoRix.WTS.wtsHelperFunctions.WTS_CONNECTSTATE_CLASS.WTSActive)
                        return false;

                    if (this.oSession.sSessionName.ToLower().Contains("rdp-tcp") == false)
                        return false;

                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Count Processes
        /// </summary>
        public virtual int iProcessesCount
        {
            get 
            {
                if (this.Processes == null)
                    return 0;

                return this.Processes.Count;
            }
        }

        /// <summary>
        /// Count User Processes
        /// </summary>
        public virtual int iUserProcessCount
        {
            get
            {

                if (this.Processes == null)
                    return 0;

                int iCount = 0;
                foreach (CalnoRix.SmartServers.sxProcess oProcess in this.Processes)
                {
                    // Matches only the user name, ignoring case, not the domain; sessions with a
                    // null user name count zero.
                    if (this.oSession.sUserName != null &&  this.oSession.sUserName.ToLower() == oProcess.sUserName.ToLower())
                        iCount++;
                }

                return iCount;
            }
        }


        #endregion
    }

    #endregion
}
