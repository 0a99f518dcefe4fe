using System;
using System.Linq;
using System.Runtime.InteropServices;


namespace CalnoRix.API
{
    public static partial class apiWtsApi32
    {
        /// <summary>
        /// This clears the profile path
        /// </summary>
        public const string CLEAR_PROPERTY_BUFFER = "\0";

        /// <summary>
        /// The size in bytes of the property.
        /// </summary>
        public const int CLEAR_PROPERTY_BYTES = 1;

        #region Enums
        /// <summary>
        /// Represents Terminal server specific profile data.
        /// </summary>
        public enum enWTSClass
        {
            /// <summary>
            /// Program to automatically start when this user
            /// is logs into a Terminal server session.
            /// This property is not used if the
            /// InitialProgram property in an RDP file contains a
            /// value.
            /// </summary>
            WTSUserConfigInitialProgram,
            /// <summary>
            /// Directory where the InitialProgram is started.
            /// This property is not used if the
            /// WorkingDirectory property in an RDP file contains
            /// a value.
            /// </summary>
            WTSUserConfigWorkingDirectory,
            /// <summary>
            /// Enables InitialProgram on Terminal server home
            /// directory.
            /// Note that this property must be to "1" to enable
            /// use of the WEtsChangeUserProperty function to
            /// change the value of the
            /// WTSUserConfigInitialProgram property.
            /// </summary>
            WTSUserConfigfInheritInitialProgram,
            /// <summary>
            /// Enables the logon screen to be displayed when the
            /// WTSUserConfigInitialProgram program is started.
            /// </summary>
            WTSUserConfigfAllowLogonTerminalServer, //type DWORD
            /// <summary>
            /// Session time limit for active Terminal server
            /// sessions.
            /// </summary>
            WTSUserConfigTimeoutSettingsConnections,
            /// <summary>
            /// Session time limit for disconnected Terminal
            /// server sessions.
            /// </summary>
            WTSUserConfigTimeoutSettingsDisconnections,
            /// <summary>
            /// This property is not used in the Windows Server
            /// 2003 family.
            /// </summary>
            WTSUserConfigTimeoutSettingsIdle,
            /// <summary>
            /// Enables client drive mapping.
            /// </summary>
            WTSUserConfigfDeviceClientDrives, //type DWORD
            /// <summary>
            /// Determines whether to automatically connect
            /// client printers at logon.
            /// </summary>
            WTSUserConfigfDeviceClientPrinters, //type DWORD
            /// <summary>
            /// Determines whether client printers should
            /// automatically be connected at logon to the
            /// Terminal Server session.
            /// </summary>
            WTSUserConfigfDeviceClientDefaultPrinter, //type DWORD
            /// <summary>
            /// Indicates what action to pPerform when a session
            /// limit is reached initialization.
            /// </summary>
            WTSUserConfigBrokenTimeoutSettings,
            /// <summary>
            /// Indicates if reconnection from the original client
            /// is enabled.
            /// </summary>
            WTSUserConfigReconnectSettings,
            /// <summary>
            /// Indicates a client's modem-callback settings.
            /// </summary>
            WTSUserConfigModemCallbackSettings,
            /// <summary>
            /// Specifies the phone number a server modem dials
            /// when calling back a client.
            /// </summary>
            WTSUserConfigModemCallbackPhoneNumber,
            /// <summary>
            /// Determines if remote control or remote viewing is
            /// enabled and if user permission is required.
            /// </summary>
            WTSUserConfigShadowingSettings, //type DWORD
            /// <summary>
            /// Users terminal server profile path
            /// </summary>
            WTSUserConfigTerminalServerProfilePath,
            /// <summary>
            /// This property specifies a home directory path
            /// relative to the value of the
            /// WTSUserConfigTerminalServerHomeDirDrive property.
            /// If the value configured for this property is a
            /// UNC path, specify the entire path. Otherwise, if
            /// this property is not a complete path, it is
            /// appended to the root directory and the result is
            /// treated as a UNC path.
            /// </summary>
            WTSUserConfigTerminalServerHomeDir,
            /// <summary>
            /// This property contains the “\\computername” share
            /// portion that is used if the property
            /// WTSUserConfigTerminalServerHomeDir is set to a
            /// relative path. If no drive is specified, this step
            /// is ignored and the current drive is used. This
            /// parameter is ignored if RemoteHomeDir is set.
            /// </summary>
            WTSUserConfigTerminalServerHomeDirDrive,
            /// <summary>
            /// When set to “1”, the contents of profile directory
            /// are copied from the user’s remote profile
            /// directory to the local drive. This directory is
            /// replaced at logoff with the local data.
            /// This property is not used if the
            /// WTSUserConfigfUseDefaultProfile property is set
            /// to “0”.
            /// </summary>
            WTSUserConfigfTerminalServerRemoteHomeDir,
        }
        #endregion Enums
        #region DLL imports
        /// <summary>
        /// get profile
        /// </summary>
        [DllImport("wtsapi32.dll", EntryPoint = "WTSQueryUserConfigA")]
        static extern bool WTSQueryUserConfig(string pServer,
            string pUserName, enWTSClass WTSConfigClass,
            out IntPtr ppBuffer, ref Int64 pBytesReturned);
        /// <summary>
        /// Frees the memory that the WTS functions allocate.
        /// </summary>
        [DllImport("wtsapi32.dll")]
        static extern void WTSFreeMemory(IntPtr pMemory);
        /// <summary>
        /// This function retrieves a domain controller name
        /// </summary>
        /// <param name="lpServerName"> A pointer to a constant string that specifies the DNS or NetBIOS name of the remote server on which the function is to execute. If this parameter is NULL, the local computer is used.</param>
        /// <param name="lpDomainName">A pointer to a constant string that specifies the name of the domain to enumerate the domain controllers which host that domain.If an empty string is specified,then it uses the default domain of the account under which the calling process is running.This name may be a DNS or a NetBIOS domain name.</param>
        /// <param name="bufPtr">Address of the variable to receive the pointer to the domain controller name</param>
        [DllImport("Netapi32.dll", CharSet = CharSet.Unicode)]
        private static extern enNET_API_STATUS NetGetDCName(string lpServerName, string lpDomainName, out IntPtr bufPtr);
        /// <summary>
        /// It frees the memory that the NetApiBufferAllocate function allocates. Applications should also call NetApiBufferFree to free memory allocated by any NetApi function.
        /// </summary>
        /// <param name="pBuf">A pointer to the buffer to be freed. This buffer must have been previously allocated by a call to the NetApiBufferAllocate function or by another network management function.</param>
        [DllImport("Netapi32.dll")]
        static extern enNET_API_STATUS NetApiBufferFree(IntPtr pBuf);
        /// <summary>
        /// Set profile path
        /// </summary>
        [DllImport("wtsapi32.dll")]
        static extern bool WTSSetUserConfig([MarshalAs(UnmanagedType.LPStr)] string pServer,
            [MarshalAs(UnmanagedType.LPStr)] string pUserName,
            enWTSClass WTSConfigClass,
            [MarshalAs(UnmanagedType.LPStr)] string pBuffer,
            int DataLength);
        #endregion DLL imports
        #region Functions
        /// <summary>
        /// This function retrieves a domain controller name
        /// </summary>
        /// <param name="ServerName"> The DNS or NetBIOS name of the domain whose domain controller is wanted.</param>
        /// <returns>The domain controller name OR empty string</returns>
        private static string NetGetDCName(string ServerName)
        {
            // This starts as zero so the finally block has a defined value if the native call
            // throws before setting it.
            IntPtr pBuffer = IntPtr.Zero;
            string strBuffer = string.Empty;
            enNET_API_STATUS iRC;
            try
            {
                // The lookup runs on the local computer for the caller's domain.
                iRC = NetGetDCName(null, ServerName, out pBuffer);
                // On any status other than success the result stays empty. The WTS calls below
                // then receive that empty string as their server name.
                if (iRC == enNET_API_STATUS.NERR_Success) strBuffer = Marshal.PtrToStringAuto(pBuffer);
            }
            finally
            {
                // The buffer returned by NetGetDCName belongs to the network API and must be
                // released with NetApiBufferFree. Doing this in finally frees it even if the
                // string conversion throws. The managed copy made above stays valid after the
                // free.
                NetApiBufferFree(pBuffer);
            }
            return strBuffer;
        }
        /// <summary>
        /// Gets the Terminal server profile path for a user
        /// </summary>
        /// <param name="sUserName">Users logon name</param>
        /// <param name="sDomain">Users domain</param>
        /// <returns>Users terminal server profile path OR empty string</returns>
        public static string GetTerminalServerProfilePath(string sUserName, string sDomain)
        {
            IntPtr ppBuffer = IntPtr.Zero;
            long pBytesReturned = 0;
            string sReturn = string.Empty;
            bool bResult;
            // Exceptions from the native calls, such as a DLL or entry point that cannot be
            // loaded, reach the caller. Only a false return is turned into an empty result.
            try
            {
                // The domain controller is looked up again on every call. This entry point is the
                // ANSI variant, so the server and user names are marshalled as ANSI strings.
                bResult = WTSQueryUserConfig(NetGetDCName(sDomain), sUserName,
                    enWTSClass.WTSUserConfigTerminalServerProfilePath,
                    out ppBuffer,
                    ref pBytesReturned);
                // A false result gives an empty string, the same as an unset path. Callers cannot
                // tell a failed query from an empty profile path. The buffer belongs to the WTS
                // API and is released with WTSFreeMemory after it is copied.
                if (bResult)
                {
                    sReturn = Marshal.PtrToStringAnsi(ppBuffer);
                    WTSFreeMemory(ppBuffer);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return sReturn;
        }
        /// <summary>
        /// Clears the Users Terminal Server profile path
        /// </summary>
        /// <param name="sUserName">Users logon name</param>
        /// <param name="sDomain">Users domain</param>
        /// <returns>true for success, else failed</returns>
        public static bool ClearTerminalServerProfile(string sUserName, string sDomain)
        {
            string pBuffer = string.Empty;
            int DataLength = 0;
            bool bResult;
            try
            {
                // The buffer is the same single NUL as CLEAR_PROPERTY_BUFFER, and the length is
                // CLEAR_PROPERTY_BYTES, which is 1. Only that terminator byte is written, so the
                // stored profile path becomes an empty string.
                bResult = WTSSetUserConfig(NetGetDCName(sDomain),
                    sUserName, enWTSClass.WTSUserConfigTerminalServerProfilePath,
                    "\0", CLEAR_PROPERTY_BYTES);
                // False means the call failed. It is returned as is, and no error detail is read
                // here.
                return bResult;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #endregion Functions
    }
}
