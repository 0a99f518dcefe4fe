/*
 * Describes a terminal session on a server using WMI process queries. The server-only constructor
 * leaves the session id at -1, and the first read of User, ID or oSID calls Setup, which fills the
 * missing user, SID and id from server processes running Userinit.exe or Explorer.exe.
 * EnumWMISessions instead builds one fully filled session per such process. The two process-count
 * properties query Win32_Process by the session id and record any failure in sLastError.
 */
using System;
using CalnoRix.WTS;
using CalnoRix.WMI;
using System.Security.Principal;
using System.Management;

namespace CalnoRix.Servers {
    public class sxWMISession : sxSession {
        string _sUser;
        string _sSID;
        int _iID;
        string _sLastError;
        /// <summary>
        /// The id of -1 is the marker that tells ID and iUserProcessCount to run Setup on first
        /// use.
        /// </summary>
        public sxWMISession(string sServerName) : base(sServerName,null,null, null) {
            _iID=-1;
        }
        
        public sxWMISession(string sServerName,int iSessionID, string sUserAccount,string sSID) : base(sServerName, null, null, null){
            
            _iID = iSessionID;
            _sUser = sUserAccount;
            _sSID = sSID;
        }

        public override string  User {
	        get {
                if (_sUser == null)
                    Setup();
	        return _sUser;
	        }
        }

        public override int ID {
	        get {
                if (_iID <0)
                    Setup();
	        return _iID;
	        }
        }

        public override string sState {
	        get {
	        // Always reports Active, whatever the real session state is.
	        return wmiSessionState.Active.ToString();
	        }
        }

        public override SecurityIdentifier oSID {
            get {
                if (_sSID == null)
                    Setup();

                if (_sSID == null)
                    return null;

                return new SecurityIdentifier(_sSID); 
            }
        }

        public override bool bCanBeRemotelyControled {
            get {
                bool bRes = false;
                return bRes;
            }
        }


        public override void KillProcess(string sProcessName) {
            try {
                // ID may run Setup first; any failure while killing is ignored.
                wtsHelperFunctions.wmiKillProcess(_sServerName, sProcessName, ID);
            } catch {

            }
        }
        public override void RefreshProcess() {

        }


        public override int iProcessesCount {
            get {
                try {
                    // The filter is built from ID, so a session id of 2 gives the WQL condition
                    // "sessionID=2".
                    ManagementObjectCollection oProcesses = wmiHelperFunctions.GetManagementObjectCollection(_sServerName, "Win32_Process", "sessionID=" + ID.ToString());
                    if (oProcesses == null)
                        return 0;
                    int iRes = oProcesses.Count;
                    oProcesses.Dispose();
                    return iRes; 
                } catch (Exception e) {
                    _sLastError = "Impossible d'énumérer les propriétés:" + e.Message;
                    return 0;
                }
            }
        }



        public override int iUserProcessCount {
            get {
                try {
                    // Reading ID here also runs Setup for a lazily built session, which fills
                    // _sUser before the loop below reads it.
                    ManagementObjectCollection oProcesses = wmiHelperFunctions.GetManagementObjectCollection(_sServerName, "Win32_Process", "sessionID=" + ID.ToString());
                    if (oProcesses == null)
                        return 0;

                    int iRes = 0;
                    foreach (ManagementObject oProcess in oProcesses) {
                        string[] oOwner = new string[2];
                        // GetOwner fills the array with the owner's user name at index 0 and
                        // domain at index 1.
                        oProcess.InvokeMethod("GetOwner", (object[])oOwner);
                        if (oOwner == null || oOwner.Length < 2 || oOwner[0] == null)
                            continue;

                        // Case-insensitive substring test, so an owner "admin" matches a session
                        // user "SRV\admin"; the count stays 0 while _sUser is null.
                        if (_sUser != null && _sUser.ToLower().Contains( oOwner[0].ToLower())) 
                            iRes++;
                    }
                    oProcesses.Dispose();
                    return iRes;
                } catch (Exception e) {
                    _sLastError = "Impossible d'énumérer les propriétés:" + e.Message;
                    return 0;
                }
            }
        }

        /// <summary>
        /// Returns with fields unchanged when the query yields null or throws. Each field is taken
        /// from the first matching process that supplies it. The query has no session filter, so
        /// the values may come from any session on the server.
        /// </summary>
        private void Setup() {
            ManagementObjectCollection oProcesses = null;
            try {
                oProcesses = wtsHelperFunctions.GetManagementObjectCollection(_sServerName, "Win32_Process", "ExecutablePath LIKE '%Userinit.exe' OR ExecutablePath LIKE '%Explorer.exe'");
                if (oProcesses == null)
                    return;
                
                foreach (ManagementObject oProcess in oProcesses) {
                    if (_sUser == null) {
                        string[] oOwner = new string[2];
                        oProcess.InvokeMethod("GetOwner", (object[])oOwner);
                        _sUser = oOwner[1] + "\\" + oOwner[0];
                    }
                    if (_sSID == null) {
                        string[] oSid = new string[1];
                        oProcess.InvokeMethod("GetOwnerSid", (object[])oSid);
                        _sSID = oSid[0];
                    }
                    if (_iID < 0) {
                        // Convert.ToInt16 throws for an id above 32767; that exception is
                        // swallowed and the loop stops.
                        _iID = Convert.ToInt16(oProcess["Sessionid"]);
                    }
                }
            } catch {

            } finally {
                
                if (oProcesses != null)
                    oProcesses.Dispose();
            }
        }
        /// <summary>
        /// Set only by the two process-count properties; Setup, KillProcess and EnumWMISessions do
        /// not record errors.
        /// </summary>
        public string sLastError {
            get {
            return _sLastError;
            }
        }
        
        /// <summary>
        /// Produces one entry per Userinit.exe or Explorer.exe process, so a session running both
        /// yields two entries. A null result or any failure while reading a process ends the loop,
        /// and the sessions added so far are returned.
        /// </summary>
        public static sxSessionsCommands EnumWMISessions(string sServerName) {
            sxSessionsCommands oRes = new sxSessionsCommands(sServerName);

            ManagementObjectCollection oProcesses = null;
            try {
                oProcesses = wtsHelperFunctions.GetManagementObjectCollection(sServerName, "Win32_Process", "ExecutablePath LIKE '%Userinit.exe' OR ExecutablePath LIKE '%Explorer.exe'");
                foreach (ManagementObject oProcess in oProcesses) {
                    //Owner
                    string[] oOwner = new string[2];
                    oProcess.InvokeMethod("GetOwner", (object[])oOwner);
                    string sUser = oOwner[1] + "\\" + oOwner[0];

                    string[] oSid = new string[1];
                    oProcess.InvokeMethod("GetOwnerSid", (object[])oSid);
                    string sSid = oSid[0];

                    int iID = Convert.ToInt16(oProcess["Sessionid"]);

                    oRes.Add(new sxWMISession(sServerName, iID, sUser, sSid));
                }
            } catch {

            } finally {
                if (oProcesses != null)
                    oProcesses.Dispose();
            }

            return oRes;
        }
    }
}
