using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Security.Principal;
using System.Management;

using CalnoRix.API;

using CalnoRix.General;

namespace CalnoRix.WTS
{
    /// <summary>
    /// Terminal services helper functions
    /// </summary>
    /// <remarks>http://groups.google.de/group/de.comp.os.ms-windows.programmieren/browse_thread/thread/ba6ff90ad256712d/b08aafba9566fc15?lnk=st&q=wtsapi32dll+winsta.dll&rnum=5&hl=de#b08aafba9566fc15</remarks>
    public partial class wtsHelperFunctions
    {
        // Session IDs
        private const int WTS_CURRENT_SESSION = -1;

        // Managed version of the FormatMessage
        private const int FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;


        /// <summary>
        /// The server name is marshalled as an ANSI string. SetLastError is on, so
        /// Marshal.GetLastWin32Error is valid after a zero handle.
        /// </summary>
        [DllImport("wtsapi32.dll", SetLastError = true)]
        static extern IntPtr WTSOpenServer([MarshalAs(UnmanagedType.LPStr)] String pServerName);

        /// <summary>
        /// The WTSCloseServer function closes an open handle to a Remote Desktop Session Host (RD Session Host) server.
        /// </summary>
        /// <param name="hServer"></param>
        /// <remarks>http://msdn.microsoft.com/en-us/library/aa383840(VS.85).aspx</remarks>
        [DllImport("wtsapi32.dll")]
        public static extern void WTSCloseServer(IntPtr hServer);

        /// <summary>
        /// Retrieves information about the remote session.
        /// </summary>
        /// <param name="server"></param>
        /// <param name="sessionId">The identifier of the session to query for information.</param>
        /// <param name="wtsInformationClass">A value of the WINSTATIONINFOCLASS.</param>
        /// <param name="buffer">
        /// A pointer to a variable that receives a pointer to the information requested.
        /// The information returned depends on the information class requested in the WinStationInformationClass parameter. 
        /// When the function call is completed, call the WinStationFreeMemory method to free this allocated memory.
        /// </param>
        /// <param name="buffSize">
        /// A pointer to a variable that receives the size, in bytes, of the value returned 
        /// in the memory location pointed to by the WinStationInformation parameter.
        /// </param>
        /// <returns>TRUE if succesfull; otherwise, FALSE.</returns>
        [DllImportAttribute("winsta.dll", SetLastError = true)]
        [return: MarshalAsAttribute(UnmanagedType.Bool)]
        private static extern bool WinStationQueryInformationW(
            [InAttribute()] System.IntPtr server,
            [InAttribute()] uint sessionId,
            uint wtsInformationClass,
            [OutAttribute()] System.IntPtr buffer,
            uint buffSize,
            ref uint buffSizeRetVal);

        /// <summary>
        /// The WTSEnumerateSessions function retrieves information about the active Remote Desktop Services sessions on a Remote Desktop Session Host (RD Session Host) server.
        /// </summary>
        /// <param name="hServer"></param>
        /// <param name="Reserved"></param>
        /// <param name="Version"></param>
        /// <param name="ppSessionInfo"></param>
        /// <param name="pCount"></param>
        /// <returns></returns>
        /// <seealso>http://msdn.microsoft.com/library/default.asp?url=/library/en-us/termserv/termserv/wtsenumeratesessions.asp</seealso>

        [DllImport("wtsapi32.dll")]

        static extern int WTSEnumerateSessions(
                    IntPtr hServer,
                    [MarshalAs(UnmanagedType.U4)] Int32 Reserved,
                    [MarshalAs(UnmanagedType.U4)] Int32 Version,
            ref IntPtr ppSessionInfo,
                    [MarshalAs(UnmanagedType.U4)] ref Int32 pCount);

        /// <summary>
        /// Retrieves a list of processes that are currently running on the specified RD Session Host (RD Session Host) server.
        /// </summary>
        /// <param name="hServer"></param>
        /// <param name="Reserved"></param>
        /// <param name="Version"></param>
        /// <param name="ppProcessInfo"></param>
        /// <param name="pCount"></param>
        /// <returns></returns>
        /// <seealso>http://msdn.microsoft.com/library/default.asp?url=/library/en-us/termserv/termserv/wtsenumerateprocesses.asp</seealso>

        [DllImport("wtsapi32.dll")]
        static extern int WTSEnumerateProcesses(
                    IntPtr hServer,
                    [MarshalAs(UnmanagedType.U4)] Int32 Reserved,
                    [MarshalAs(UnmanagedType.U4)] Int32 Version,
                ref IntPtr ppProcessInfo,
                    [MarshalAs(UnmanagedType.U4)] ref Int32 pCount);

        /// <summary>
        /// The WTSFreeMemory function frees memory allocated by a Remote Desktop Services function.
        /// </summary>
        /// <param name="pMemory"></param>
        [DllImport("wtsapi32.dll")]
        static extern void WTSFreeMemory(IntPtr pMemory);

        /// <summary>
        /// http://msdn.microsoft.com/en-us/library/ms808682.aspx
        /// </summary>
        /// <param name="hServer"></param>
        /// <param name="sessionId"></param>
        /// <param name="wtsInfoClass"></param>
        /// <param name="ppBuffer"></param>
        /// <param name="pBytesReturned"></param>
        /// <returns></returns>
        [DllImport("Wtsapi32.dll")]
        static extern bool WTSQuerySessionInformation(
                            System.IntPtr hServer,
                            int sessionId,
                            WTS_INFO_CLASS wtsInfoClass,
                            out System.IntPtr ppBuffer,
                            out uint pBytesReturned);

        /// <summary>
        /// http://msdn.microsoft.com/en-gb/library/ms737613.aspx
        /// </summary>
        /// <returns></returns>
        [DllImport("kernel32.dll")]
        static extern int WTSGetActiveConsoleSessionId();

        /// <summary>
        /// Formats the system message text of an error code
        /// </summary>
        /// <param name="dwFlags"></param>
        /// <param name="lpSource"></param>
        /// <param name="dwMessageId"></param>
        /// <param name="dwLanguageId"></param>
        /// <param name="lpBuffer"></param>
        /// <param name="nSize"></param>
        /// <param name="Arguments"></param>
        /// <returns></returns>
        [DllImport("Kernel32.dll", SetLastError = false, CharSet = CharSet.Auto)]
        static extern int FormatMessage(Int32 dwFlags, IntPtr lpSource, Int32 dwMessageId, Int32 dwLanguageId,
                System.Text.StringBuilder lpBuffer, Int32 nSize, Int32 Arguments);

        /// <summary>
        /// http://msdn.microsoft.com/en-us/library/aa383837(v=VS.85).aspx
        /// </summary>
        /// <param name="hServer"></param>
        /// <param name="sessionId"></param>
        /// <param name="bWait"></param>
        /// <returns></returns>
        [DllImport("wtsapi32.dll", SetLastError = true)]
        static extern bool WTSLogoffSession(IntPtr hServer, int sessionId, bool bWait);

        /// <summary>
        /// The WTSDisconnectSession function disconnects the specified session from the remote desktop client. 
        /// </summary>
        /// <param name="hServer">A handle to a Remote Desktop Session Host (RD Session Host) server. Specify a handle opened by the WTSOpenServer function, or specify WTS_CURRENT_SERVER_HANDLE to indicate the RD Session Host server on which your application is running.</param>
        /// <param name="sessionId">The session identifier of the session to disconnect.</param>
        /// <param name="bWait">
        /// This parameter should be set to TRUE to wait for the function to complete before returning, or FALSE to return immediately.
        /// 
        /// </param>
        /// <returns>If the function succeeds, the return value is TRUE.</returns>
        /// <remarks>
        /// If a user is disconnected from his or her session the session remains active, and the applications that the user was running in that session are still running. 
        /// This behavior becomes important when developing applications for users connected to a Remote Desktop Session Host (RD Session Host) server.
        /// In order to terminate a user's session, you must call the WTSLogoffSession function.
        /// </remarks>
        [DllImport("wtsapi32.dll", SetLastError = true)]
        static extern bool WTSDisconnectSession(IntPtr hServer, int sessionId, bool bWait);


        /// <summary>
        /// The WTSSendMessage function displays a message box on the desktop of a specified session.
        /// </summary>
        /// <param name="hServer">A handle to an RD Session Host server. Specify a handle opened by the WTSOpenServer method, or specify WTS_CURRENT_SERVER_HANDLE to indicate the RD Session Host server on which your application is running.</param>
        /// <param name="sessionId">The session identifier of the session you want to display a message box on.</param>
        /// <param name="title">A pointer to a char containing the title of the message box to display.</param>
        /// <param name="titleLength">The length of the title, in bytes.If this parameter is 0, TitleParameter is treated as an empty string (" ").</param>
        /// <param name="message">A pointer to a char containing the message displayed in the message box.</param>
        /// <param name="messageLength">The length of the message, in bytes. If this parameter is 0, MessageParameter is treated as an empty string (" ").</param>
        /// <param name="Style">The contents and behavior of the message box. This parameter can be one or more of the available flags enumerated for the MESSAGEBOX_BUTTONINFO enumeration - _MESSAGEBOX_STYLE, and _MESSAGEBOX_RESULT</param>
        /// <param name="Timeout">The time, in seconds, for the function to wait for user response.</param>
        /// <param name="pResponse">The result of the message box. Only one of the values defined for the MESSAGEBOX_RESULT enumeration is returned, and possible values include xxx_OK, xxx_Cancel xxx_Abort, xxx_Retry, xxx_Ignore, xxx_Yes and xxx_No. If the Message box is unanswered, either from the ejection or by waiting beyond the Timeout period, then xxx_Timeout is returned. If xxx_Async is specified and the message box was displayed successfully, then xxx_Async is returned.</param>
        /// <param name="bWait">A boolean indicating whether to wait for the user's response or not. If this parameter is set to TRUE, WTSSendMessage does not return until the user responds or the Timeout time expires. If this parameter is FALSE, WTSSendMessage immediately returns and writes the user's response to the pResponse parameter. </param>
        /// <returns>Returns TRUE if the function succeeds.
        /// </returns>
        [DllImport("wtsapi32.dll", SetLastError = true)]
        static extern bool WTSSendMessage(
            IntPtr hServer,
            [MarshalAs(UnmanagedType.I4)]int sessionId,
            String title,
            [MarshalAs(UnmanagedType.U4)] int titleLength,
            String message,
            [MarshalAs(UnmanagedType.U4)] int messageLength,
            [MarshalAs(UnmanagedType.U4)] int Style,
            [MarshalAs(UnmanagedType.U4)] int Timeout,
            [MarshalAs(UnmanagedType.U4)] out int pResponse,
            bool bWait);


        /// <summary>
        /// The WTSRegisterSessionNotification function registers the specified window to receive session change notifications.
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="dwFlags"></param>
        /// <returns></returns>
        /// <seealso>http://msdn.microsoft.com/en-us/library/aa383841.aspx</seealso>
        [DllImport("WtsApi32.dll")]
        static extern bool WTSRegisterSessionNotification(
                            IntPtr hWnd,
                            [MarshalAs(UnmanagedType.U4)] Int32 dwFlags);

        /// <summary>
        /// http://msdn.microsoft.com/en-us/library/aa383842.aspx
        /// </summary>
        /// <param name="hWnd"></param>
        /// <returns></returns>
        [DllImport("WtsApi32.dll")]
        static extern bool WTSUnRegisterSessionNotification(
                            IntPtr hWnd);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static IntPtr OpenServer(string serverName)
        {
            IntPtr handle = WTSOpenServer(serverName);
            IntPtr result = handle;
            return result;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void CloseServer(IntPtr hServer)
        {
            WTSCloseServer(hServer);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static string GetSessionInfo(IntPtr hServer, int sessionId, WTS_INFO_CLASS infoClass)
        {
            IntPtr buffer = IntPtr.Zero;
            uint bytesReturned;
            // When the query fails, the result is null, so the session fields filled from this
            // method can be null.
            string info = null;
            // The double negation is simply "the query succeeded". Only then is there a buffer to
            // read and free.
            if (false == (false == WTSQuerySessionInformation(hServer, sessionId, infoClass, out buffer, out bytesReturned)))
            {
                // The information is read as an ANSI string, which matches the non-suffixed import
                // of WTSQuerySessionInformation.
                info = Marshal.PtrToStringAnsi(buffer);
                // The buffer is allocated by the session API and must be freed with WTSFreeMemory,
                // not with Marshal.FreeHGlobal.
                WTSFreeMemory(buffer);
            }
            string result = info;
            return result;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static wtsSession.CLIENT_ADDRESS GetSessionClientAddress(IntPtr hServer, int sessionId)
        {
            IntPtr buffer = IntPtr.Zero;
            uint bytesReturned;
            // When the query fails, an all-default address structure is returned instead of
            // throwing.
            wtsSession.CLIENT_ADDRESS address = default(wtsSession.CLIENT_ADDRESS);
            if (false == (false == WTSQuerySessionInformation(hServer, sessionId, WTS_INFO_CLASS.WTSClientAddress, out buffer, out bytesReturned)))
            {
                // The returned buffer is copied into the managed structure before it is freed; the
                // structure must not keep pointers into that buffer.
                address = (wtsSession.CLIENT_ADDRESS)Marshal.PtrToStructure(buffer, typeof(wtsSession.CLIENT_ADDRESS));
                WTSFreeMemory(buffer);
            }
            wtsSession.CLIENT_ADDRESS result = address;
            return result;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static WinstaInfo GetWinStationInformation(IntPtr hServer, uint sessionId)
        {
            // The buffer is sized from this struct, so the native call gets exactly the 1216 bytes
            // the layout above describes.
            wtsWinstaPropertyInfo info = default(wtsWinstaPropertyInfo);
            IntPtr buffer = Marshal.AllocHGlobal(Marshal.SizeOf(info));
            uint returnedLength = 0;
            bool success;
            WinstaInfo result = default(WinstaInfo);
            WinstaInfo ret;
            try
            {
                // The same struct size is passed as the buffer length; the call fails if the
                // native record would need more room than that.
                success = WinStationQueryInformationW(hServer, sessionId, (uint)EnStationInformationClass.WinStationInformation, buffer, (uint)Marshal.SizeOf(typeof(wtsWinstaPropertyInfo)), ref returnedLength);
                // When the query fails, every field of the result keeps its default value:
                // SessionId 0 and all times DateTime.MinValue.
                if (false != success)
                {
                    info = (wtsWinstaPropertyInfo)Marshal.PtrToStructure(buffer, typeof(wtsWinstaPropertyInfo));
                    result.ConnectTime = ConvertDateTime(info.ConnectTime);
                    result.CurrentTime = ConvertDateTime(info.CurrentTime);
                    result.DisconnectTime = ConvertDateTime(info.DisconnectTime);
                    result.LastInputTime = ConvertDateTime(info.LastInputTime);
                    result.LoginTime = ConvertDateTime(info.LoginTime);
                    result.SessionId = (int)info.SessionId;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // The unmanaged buffer belongs to this method and is freed here after the structure
            // has been copied out.
            Marshal.FreeHGlobal(buffer);
            ret = result;
            return ret;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static DateTime ConvertDateTime(FILETIME fileTime)
        {
            try
            {
                // A FILETIME is split into two 32-bit halves, and the high half is shifted up by
                // 32 bits. For example, high = 1 and low = 0 gives 4294967296 ticks of 100 ns,
                // about 429.5 seconds after 1 January 1601 UTC.
                long ticks = ((long)fileTime.dwHighDateTime << 32) + (uint)fileTime.dwLowDateTime;
                // FromFileTime converts the value to local time, so the times read here are local,
                // not UTC.
                return DateTime.FromFileTime(ticks);
            }
            catch
            {
                // Any value that DateTime cannot represent comes back as DateTime.MinValue instead
                // of throwing, so callers must treat MinValue as "no usable time".
                return DateTime.MinValue;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ManagementScope GetMangementScope(string machine)
        {
            ConnectionOptions options = new ConnectionOptions();
            String prefix = "";
            // An empty name or "." uses the local root\cimv2 namespace. Any other name is turned
            // into \\machine\root\cimv2.
            if (("" != machine) && (machine != "."))
            {
                prefix = @"\\" + machine;
            }
            ManagementScope scope = new ManagementScope(prefix + @"\root\cimv2", options);
            return scope;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void TestClassResolution()
        {
            WTS_PROCESS_INFO info = default(WTS_PROCESS_INFO);
            info.ProcessID = 0;
            info.pUserSid = IntPtr.Zero;
            info.SessionID = 0;
            info.pProcessName = null;
        }
        /// <summary>
        /// Helper method to get the handle for a server by name
        /// </summary>
        /// <param name="sServerName"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static IntPtr GetServerHandle(string sServerName)
        {
            IntPtr phServer = IntPtr.Zero;
            phServer = OpenServer(sServerName);
            // A zero handle means the connection failed. The Win32 error must be read right after
            // the open call, before any other call that sets the last error.
            if (phServer == IntPtr.Zero)
            {
                throw new Exception("Error connecting server: ", new Win32Exception(Marshal.GetLastWin32Error()));
			}
            return phServer;
        }
        /// <summary>
        /// Method to get the user of a session
        /// </summary>
        /// <param name="iSessionID">Session ID, can be retried using WTS_CURRENT_SESSION</param>
        /// <returns>Session username</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetSessionUser(int iSessionID)
        {
            IntPtr bufferPointer = IntPtr.Zero; uint bytesReturned;
            string result;
            bool RetVal = WTSQuerySessionInformation(IntPtr.Zero, iSessionID, WTS_INFO_CLASS.WTSDomainName,
                                                     out bufferPointer, out bytesReturned);
            if (false != (!(false == RetVal)))
            {
                result = Marshal.PtrToStringAnsi(bufferPointer);
                WTSFreeMemory(bufferPointer);
                bytesReturned = 0;
                bufferPointer = IntPtr.Zero;
            }
            else
            {
                // If either query fails, the whole result is null, never a partial "DOMAIN\"
                // string.
                return null;
            }
            RetVal = WTSQuerySessionInformation(IntPtr.Zero, iSessionID, WTS_INFO_CLASS.WTSUserName,
                                                out bufferPointer, out bytesReturned);
            if (false != (!(false == RetVal)))
            {
                result = result + "\\" + Marshal.PtrToStringAnsi(bufferPointer);
                WTSFreeMemory(bufferPointer);
                bytesReturned = 0;
                bufferPointer = IntPtr.Zero;
            }
            else
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Method to find out if the session is the console, inded the physical session on the device or remote controlled over RDP/Citrix
        /// </summary>
        /// <returns>
        /// TRUE: Console Session, i.e. a physically started session
        /// FALSE: Remote controlled session, i.e. RDP/ICA Session
        /// </returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool IsConsoleSession()
        {
            IntPtr bufferPointer = IntPtr.Zero; uint bytesReturned;
            int sessionId;
            bool result;
            try
            {
                // WTS_CURRENT_SESSION (-1) together with the local server handle asks for the
                // session this process runs in.
                bool RetVal = WTSQuerySessionInformation(IntPtr.Zero, WTS_CURRENT_SESSION, WTS_INFO_CLASS.WTSSessionId, out bufferPointer, out bytesReturned);
                // The returned buffer holds a single 32-bit session ID.
                sessionId = Marshal.ReadInt32(bufferPointer);
            }
            catch
            {
                // Any failure while reading the session ID is reported as a console session.
                return true;
            }
            finally
            {
                // The finally block frees the buffer on success and on failure alike.
                WTSFreeMemory(bufferPointer);
                bufferPointer = IntPtr.Zero;
            }
            // This is a console session exactly when its ID equals the session currently attached
            // to the physical console.
            int sid = WTSGetActiveConsoleSessionId();
            if (false != (sid == sessionId))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// WTS session enumeration and information
        /// </summary>
        /// <param name="ServerName">Name of server to enumerate</param>
        /// <returns>Collection of wtsSession objects</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static wtsSession[] ListSessions(string ServerName)
        {
            IntPtr server = IntPtr.Zero; wtsSession[] ret = null;
            IntPtr ppSessionInfo = IntPtr.Zero;
            int count;
            int retval;
            int dataSize;
            try
            {
                server = OpenServer(ServerName);
                if (server == IntPtr.Zero)
                {
                    sxDebug.WriteLine("Can not connect to server >> " + ServerName);
                    return null;
                }
                ppSessionInfo = IntPtr.Zero;
                count = 0;
                // Reserved must be 0 and Version must be 1 for this call. The API allocates one
                // contiguous array of count records and returns its start in ppSessionInfo.
                retval = WTSEnumerateSessions(server, 0, 1, ref ppSessionInfo, ref count);
                dataSize = Marshal.SizeOf(typeof(WTS_SESSION_INFO));
                // The records lie back to back, each Marshal.SizeOf(WTS_SESSION_INFO) bytes apart,
                // so the cursor moves forward by dataSize after each read.
                long current1 = ppSessionInfo.ToInt64();
                if (retval != 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        // The array grows by one element per session. If the server reports no
                        // sessions, ret stays null, and null is also returned when the connection
                        // fails.
                        Array.Resize<wtsSession>(ref ret, (i + 1));
                        ret[i] = new wtsSession();

                        WTS_SESSION_INFO si = (WTS_SESSION_INFO)Marshal.PtrToStructure((System.IntPtr)current1, typeof(WTS_SESSION_INFO));
                        current1 += dataSize;

                        ret[i].iID = si.SessionID;
                        ret[i].eConnectState = si.State;
                        ret[i].sSessionName = si.pSessionName;
                        ret[i].sUserName = GetSessionInfo(server, si.SessionID, WTS_INFO_CLASS.WTSUserName);
                        ret[i].sUserDomain = GetSessionInfo(server, si.SessionID, WTS_INFO_CLASS.WTSDomainName);
                        ret[i].sApplication = GetSessionInfo(server, si.SessionID, WTS_INFO_CLASS.WTSApplicationName);
                        ret[i].sClientAdress = GetSessionClientAddress(server, si.SessionID);
                        ret[i].sClientName = GetSessionInfo(server, si.SessionID, WTS_INFO_CLASS.WTSClientName);

                        // A second, lower-level query supplies the timestamps, which the WTS
                        // information classes above do not return.
                        WinstaInfo w = GetWinStationInformation(server, Convert.ToUInt32(ret[i].iID));
                        ret[i].oWinStationInfo = w;

                        ret[i].LastInputTime = w.LastInputTime;
                        ret[i].LoginTime = w.LoginTime;
                        ret[i].ConnectTime = w.ConnectTime;
                        ret[i].DisconnectTime = w.DisconnectTime;
                        ret[i].CurrentTime = w.CurrentTime;

                    }
                    sxDebug.WriteLine("Call WTSFreeMemory");
                    // The session array is freed only after every record has been copied. The name
                    // strings were already copied into managed strings when the records were read.
                    WTSFreeMemory(ppSessionInfo);
                }
            }
            catch (Exception e)
            {
                sxDebug.WriteLine("Exception in list sessions: " + e.Message);
                throw e;
            }
            finally
            {
                sxDebug.WriteLine("Begin close WTS server...");
                // The finally block closes the server handle on success, on exception and on the
                // early return alike.
                CloseServer(server);
                sxDebug.WriteLine("End close WTS server...");
            }
            return ret;
        }

        /// <summary>
        /// Enumerate wtsSessions on a server identified by its handle.
        /// </summary>
        /// <param name="hServer">Handle of server to enumerate</param>
        /// <returns>
        /// Dictionary (int, wtsSession)
        /// </returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Dictionary<int, wtsSession> ListSessions(System.IntPtr hServer)
        {
            Dictionary<int, wtsSession> sessions = new Dictionary<int, wtsSession>();
            IntPtr phSessions = IntPtr.Zero;
            IntPtr npSessions = IntPtr.Zero;
            try
            {
                int processCount = 0;
                // This overload does not open or close the handle; the caller owns hServer and
                // must close it.
                int iRes = WTSEnumerateSessions(hServer, 0, 1, ref npSessions, ref processCount);
                int dataSize = Marshal.SizeOf(typeof(WTS_SESSION_INFO));
                long current = npSessions.ToInt64();
                // A zero return means failure; the Win32Exception with no argument picks up the
                // last Win32 error.
                if (iRes == 0)
                {
                    throw new Win32Exception();
                }
                for (int i = 0; i < processCount; i++)
                {
                    wtsSession sess = new wtsSession();

                    WTS_SESSION_INFO si = (WTS_SESSION_INFO)Marshal.PtrToStructure((System.IntPtr)current, typeof(WTS_SESSION_INFO));
                    current += (uint)dataSize;

                    sess.iID = si.SessionID;
                    sess.eConnectState = si.State;
                    sess.sSessionName = si.pSessionName;
                    sess.sUserName = GetSessionInfo(hServer, si.SessionID, WTS_INFO_CLASS.WTSUserName);
                    sess.sUserDomain = GetSessionInfo(hServer, si.SessionID, WTS_INFO_CLASS.WTSDomainName);
                    sess.sApplication = GetSessionInfo(hServer, si.SessionID, WTS_INFO_CLASS.WTSApplicationName);
                    sess.sClientAdress = GetSessionClientAddress(hServer, si.SessionID);
                    sess.sClientName = GetSessionInfo(hServer, si.SessionID, WTS_INFO_CLASS.WTSClientName);

                    WinstaInfo w = GetWinStationInformation(hServer, System.Convert.ToUInt32(sess.iID));
                    sess.oWinStationInfo = w;

                    sess.LastInputTime = w.LastInputTime;
                    sess.LoginTime = w.LoginTime;
                    sess.ConnectTime = w.ConnectTime;
                    sess.DisconnectTime = w.DisconnectTime;
                    sess.CurrentTime = w.CurrentTime;



                    // Sessions are keyed by ID, so a duplicate ID makes Add throw, and that is
                    // reported through the wrapping exception below.
                    sessions.Add(sess.iID, sess);

                }
                return sessions;
            }
            catch (Exception e)
            {
                throw new Exception("Unable to get Session List on Server: " + hServer.ToString() + " due to: ", e);
            }
            finally
            {
                try
                {
                    // The array is freed in finally so that it is released even when reading a
                    // record throws.
                    WTSFreeMemory(npSessions);
                }
                catch (Exception e)
                {
                    apiHelperFunctions.OutputDebugString("Error in finally block: " + e.Message + " with the inner: " + new Win32Exception().Message);
                }
            }

        }
        /// <summary>
        /// A Method to create a dictionary of the WTS Sessions on a remote system.
        /// The method will return a dictionary -OF wtsSession objects from the
        /// WTSEnumerateSessions method. This is 10x faster than using WMI to gather
        /// session information. Thanks to http://www.pinvoke.net/ for quick data
        /// code references.
        /// </summary>
        /// <param name="machineName">A string representing the server name to
        /// get a session list from.</param>
        /// <returns>A dictionary of the type wtsSession containing the
        /// sessions independantly indexed.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Dictionary<int, wtsSession> EnumSessions(String machineName)
        {
            IntPtr serverHandle = IntPtr.Zero;
            Dictionary<int, wtsSession> sessionInfoList = new Dictionary<int, wtsSession>();
            IntPtr processInfoPtr = IntPtr.Zero;
            IntPtr tempHandle = IntPtr.Zero;
            try
            {
                serverHandle = OpenServer(machineName);
                // EnumSessions opens and closes its own server handle, unlike the handle-based
                // ListSessions overload.
                if (serverHandle == IntPtr.Zero)
                {
                    throw new Exception("Failed to connect to server.");
                }
                int processCount = 0;
                int terminalServicesReturn = WTSEnumerateSessions(serverHandle, 0, 1,
                         ref tempHandle, ref processCount);
                // check the return value
                int dataSize = Marshal.SizeOf(typeof(WTS_SESSION_INFO));
                long current = tempHandle.ToInt64();
                if (terminalServicesReturn == 0)
                {
                    throw new Win32Exception();
                }
                // Loop through all the terminal service sessions
                for (int loopCounter = 0; loopCounter < processCount; loopCounter++)
                {
                    wtsSession sessionInfo = new wtsSession();
                    WTS_SESSION_INFO tempSessionInfo = (WTS_SESSION_INFO)Marshal.PtrToStructure((System.IntPtr)current, typeof(WTS_SESSION_INFO));
                    current += (uint)dataSize;

                    // populate the fields of your session info structure
                    sessionInfo.iID = tempSessionInfo.SessionID;
                    sessionInfo.eConnectState = tempSessionInfo.State;
                    sessionInfo.sSessionName = tempSessionInfo.pSessionName;
                    sessionInfo.sUserName = GetSessionInfo(serverHandle, tempSessionInfo.SessionID, WTS_INFO_CLASS.WTSUserName);
                    sessionInfo.sUserDomain = GetSessionInfo(serverHandle, tempSessionInfo.SessionID, WTS_INFO_CLASS.WTSDomainName);
                    // Session 0 is skipped for the application name, so its sApplication keeps its
                    // default value.
                    if (tempSessionInfo.SessionID != 0)
                    {
                        sessionInfo.sApplication = GetSessionInfo(serverHandle, tempSessionInfo.SessionID, WTS_INFO_CLASS.WTSApplicationName);
                    }
                    sessionInfo.sClientAdress = GetSessionClientAddress(serverHandle, tempSessionInfo.SessionID);
                    sessionInfo.sClientName = GetSessionInfo(serverHandle, tempSessionInfo.SessionID, WTS_INFO_CLASS.WTSClientName);

                    WinstaInfo info = GetWinStationInformation(serverHandle, System.Convert.ToUInt32(sessionInfo.iID));
                    sessionInfo.oWinStationInfo = info;

                    sessionInfo.LastInputTime = info.LastInputTime;
                    sessionInfo.LoginTime = info.LoginTime;
                    sessionInfo.ConnectTime = info.ConnectTime;
                    sessionInfo.DisconnectTime = info.DisconnectTime;
                    sessionInfo.CurrentTime = info.CurrentTime;

                    sessionInfoList.Add(sessionInfo.iID, sessionInfo);
                }
                return sessionInfoList;
            }
            catch (Exception e)
            {
                throw new Exception("Could not enumerate sessions", e);
            }
            finally
            {
                try
                {
                    // The free and close steps are guarded so that a failure to connect or
                    // enumerate does not pass a zero pointer on.
                    if (tempHandle != IntPtr.Zero)
                    {
                        WTSFreeMemory(tempHandle);
                    }
                }
                catch (Exception e)
                {
                    apiHelperFunctions.OutputDebugString("Error in finally block: " + e.Message + " with the inner: " + new Win32Exception().Message);
                }
                try
                {
                    if (serverHandle != IntPtr.Zero)
                    {
                        // Errors while closing are swallowed so they cannot replace the exception
                        // already being thrown from the try block.
                        WTSCloseServer(serverHandle);
                    }
                }
                catch
                {
                }

            }
        }

        /// <summary>
        /// Method to list all processes on a server, independantly enumerates WTS_PROCESS_INFO objects
        /// </summary>
        /// <param name="ServerName">Name of server</param>
        /// <returns>Collection of WTS_PROCESS_INFO structures</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static wtsProcess[] ListProcesses(string ServerName)
        {
            IntPtr server = IntPtr.Zero;
            wtsProcess[] ret = null;
            IntPtr ppProcessInfo = IntPtr.Zero;
            int count;
            int retval;
            int dataSize;
            try
            {
                server = OpenServer(ServerName);
                if (server == IntPtr.Zero)
                {
                    sxDebug.WriteLine("Can not connect to server >> " + ServerName);
                    return null;
                }
                ppProcessInfo = IntPtr.Zero;
                count = 0;

                // Reserved must be 0 and Version must be 1. The process records come back as one
                // contiguous block of count entries.
                retval = WTSEnumerateProcesses(server, 0, 1, ref ppProcessInfo, ref count);
                dataSize = Marshal.SizeOf(typeof(WTS_PROCESS_INFO));

                long current = ppProcessInfo.ToInt64();

                if (retval != 0)
                {
                    // The array is sized once to count. Array.Resize on a null array creates a new
                    // one, so an empty server gives an empty array, not null.
                    Array.Resize<wtsProcess>(ref ret, count);
                    for (int i = 0; i < count; i++)
                    {
                        WTS_PROCESS_INFO p = (WTS_PROCESS_INFO)Marshal.PtrToStructure((System.IntPtr)current, typeof(WTS_PROCESS_INFO));
                        current += dataSize;
                        // The process name is copied to a managed string when the record is read.
                        // pUserSid still points into the API buffer, which is freed a few lines
                        // below.
                        ret[i] = new wtsProcess(p.SessionID, p.ProcessID, p.pProcessName, p.pUserSid, ServerName);
                    }
                    sxDebug.WriteLine("Call WTSFreeMemory");
                    WTSFreeMemory(ppProcessInfo);
                }
            }
            catch (Exception e)
            {
                sxDebug.WriteLine("Exception in list processes: " + e.Message);
                throw e;
            }
            finally
            {
                sxDebug.WriteLine("Begin close WTS server ...");
                CloseServer(server);
                sxDebug.WriteLine("End close WTS server ...");
            }
            return ret;
        }

        /// <summary>
        /// Method to list all processes on a server, independantly enumerates WTS_PROCESS_INFO objects
        /// </summary>
        /// <param name="ServerName">Name of the WTS Server.</param>
        /// <param name="iSessionID">Parameter to enforce that the returning collection of WTS_PROCESS_INFO
        /// </param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static wtsProcess[] ListProcesses(string ServerName, int iSessionID)
        {
            IntPtr server = IntPtr.Zero;
            // The result starts as an empty array, so a session with no processes returns an empty
            // array. A failed connection still returns null.
            wtsProcess[] ret = { };
            IntPtr ppProcessInfo = IntPtr.Zero;
            int count;
            int retval;
            int dataSize;
            try
            {
                server = OpenServer(ServerName);
                if (server == IntPtr.Zero)
                {
                    sxDebug.WriteLine("Can not connect to server >> " + ServerName);
                    return null;
                }
                ppProcessInfo = IntPtr.Zero;
                count = 0;

                retval = WTSEnumerateProcesses(server, 0, 1, ref ppProcessInfo, ref count);
                dataSize = Marshal.SizeOf(typeof(WTS_PROCESS_INFO));

                long current = ppProcessInfo.ToInt64();

                if (retval != 0)
                {
                    int retCount = 0;
                    for (int i = 0; i < count; i++)
                    {
                        WTS_PROCESS_INFO p = (WTS_PROCESS_INFO)Marshal.PtrToStructure((System.IntPtr)current, typeof(WTS_PROCESS_INFO));
                        current += dataSize;
                        // Only processes in the requested session are kept; all the others are
                        // skipped before any allocation.
                        if (p.SessionID != iSessionID)
                        {
                            continue;
                        }
                        retCount++;
                        // The array grows by one element for each matching process, so its length
                        // always equals the number of matches.
                        Array.Resize<wtsProcess>(ref ret, retCount);
                        ret[retCount - 1] = new wtsProcess(p.SessionID, p.ProcessID, p.pProcessName, p.pUserSid, ServerName);
                    }
                    sxDebug.WriteLine("Call WTSFreeMemory");
                    WTSFreeMemory(ppProcessInfo);
                }
            }
            catch (Exception e)
            {
                sxDebug.WriteLine("Exception in list processes: " + e.Message);
                throw e;
            }
            finally
            {
                sxDebug.WriteLine("Begin close WTS server ...");
                CloseServer(server);
                sxDebug.WriteLine("End close WTS server ...");
            }
            return ret;
        }

        /// <summary>
        /// List processes based on a server handle, enumerates WTSProcessInfo objects
        /// </summary>
        /// <param name="hServer"></param>
        /// <returns>
        /// Dictionary (int, wtsProcess)
        /// </returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Dictionary<int, wtsProcess> ListProcesses(System.IntPtr hServer)
        {
            Dictionary<int, wtsProcess> processes = new Dictionary<int, wtsProcess>();
            IntPtr phProcess = IntPtr.Zero;
            IntPtr npProcess = IntPtr.Zero;
            int count = 0;
            try
            {
                // A zero handle is rejected before the native call; this overload never opens or
                // closes the handle.
                if (hServer == IntPtr.Zero)
                {
                    throw new Exception("Not connected to any server");
                }
                int iRes = WTSEnumerateProcesses(hServer, 0, 1, ref npProcess, ref count);
                if (iRes != 0)
                {
                    int dataSize = Marshal.SizeOf(typeof(WTS_PROCESS_INFO));
                    long current = npProcess.ToInt64();

                    for (int i = 0; i < count; i++)
                    {
                        WTS_PROCESS_INFO pInfo = (WTS_PROCESS_INFO)
                                Marshal.PtrToStructure((System.IntPtr)current, typeof(WTS_PROCESS_INFO));
                        current += (uint)dataSize;

                        wtsProcess p = new wtsProcess(pInfo.SessionID, pInfo.ProcessID, pInfo.pProcessName, pInfo.pUserSid);

                        // Processes are keyed by PID, so a repeated PID makes Add throw, and that
                        // is wrapped below.
                        processes.Add(p.iPID, p);
                    }
                    return processes;
                }
                else
                {
                    throw new Exception("Enumeration Failed", new Win32Exception());
                }
            }
            catch (Exception e)
            {
                throw new Exception("Unable to get Process List on Server: ", e);
            }
            finally
            {
                // The process array is freed in finally on every path after the enumeration has
                // been attempted.
                WTSFreeMemory(npProcess);
            }
        }

        /// <summary>
        /// List processes based on server name, enumerates WTSProcessInfo objects
        /// </summary>
        /// <param name="machineName"></param>
        /// <returns>
        /// Dictionary (int, wtsProcess)
        /// </returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Dictionary<int, wtsProcess> EnumProcesses(String machineName)
        {
            Dictionary<int, wtsProcess> processes = new Dictionary<int, wtsProcess>();
            IntPtr phProcess = IntPtr.Zero;
            IntPtr npProcess = IntPtr.Zero;
            IntPtr serverHandle = IntPtr.Zero;
            try
            {
                serverHandle = OpenServer(machineName);
                if (serverHandle == IntPtr.Zero)
                {
                    throw new Exception("Failed to connect to server.");
                }
                int count = 0;
                int iRes = WTSEnumerateProcesses(serverHandle, 0, 1, ref phProcess, ref count);
                if (iRes != 0)
                {

                    // construct the support structures
                    int dataSize = Marshal.SizeOf(typeof(WTS_PROCESS_INFO));
                    long current = phProcess.ToInt64();

                    for (int loopCounter = 0; loopCounter < count; loopCounter++)
                    {

                        // populate temporary structures
                        WTS_PROCESS_INFO processInfo = (WTS_PROCESS_INFO)
                                Marshal.PtrToStructure((System.IntPtr)current, typeof(WTS_PROCESS_INFO));
                        //increment the pointer
                        current += (uint)dataSize;

                        // populate real structure with info
                        wtsProcess process = new wtsProcess(processInfo.SessionID, processInfo.ProcessID, processInfo.pProcessName, processInfo.pUserSid);
                        processes.Add(process.iPID, process);
                    }
                    return processes;
                }
                else
                {
                    throw new Exception("Enumeration Failed", new Win32Exception());
                }
            }
            catch (Exception e)
            {
                throw new Exception("Could not enumerate process list of server.", e);
            }
            finally
            {
                try
                {
                    // The free is skipped when nothing was allocated, that is when the connection
                    // or the enumeration failed.
                    if (phProcess != IntPtr.Zero)
                    {
                        WTSFreeMemory(phProcess);
                    }
                }
                catch
                {

                }

                try
                {
                    if (serverHandle != IntPtr.Zero)
                    {
                        WTSCloseServer(serverHandle);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Method to logoff a user session
        /// </summary>
        /// <param name="sServerName">Name of the server to connect to</param>
        /// <param name="iSessionID">Session ID</param>
        /// <param name="bWait">TRUE to wait for the function to complete</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void LogoffSession(string sServerName, int iSessionID, bool bWait)
        {
            IntPtr server = IntPtr.Zero;
            try
            {
                // An empty name is rejected here, before any connection is attempted.
                if (string.IsNullOrEmpty(sServerName))
                {
                    throw new Exception("Server name not specified");
                }
                server = OpenServer(sServerName);
                if (server == IntPtr.Zero)
                {
                    // The last error is read right after the failed open, before anything else can
                    // overwrite it.
                    throw new Exception("Error connecting to server: ", new Win32Exception(Marshal.GetLastWin32Error()));
                }
                // With bWait true, the call returns only after the logoff has completed.
                bool RetVal = WTSLogoffSession(server, iSessionID, bWait);
                if (false == RetVal)
                {
                    throw new Exception("Error logging off session", new Win32Exception(Marshal.GetLastWin32Error()));
                }
            }
            catch (Exception e)
            {
                // Every failure, including the ones thrown above, is wrapped with the session,
                // server and wait flag for diagnosis.
                throw new Exception("Error in LogoffSession - iSessionID: " + iSessionID + " - sServerName: " + sServerName + " - bWait: " + bWait.ToString(), e);
            }
            finally
            {
                // The handle is closed only if it was opened; the handle-taking overloads leave
                // closing to their caller.
                if (false != (server != IntPtr.Zero))
                {
                    CloseServer(server);
                }
            }
        }

        /// <summary>
        /// Method to logoff a user session
        /// </summary>
        /// <param name="hServer">Name of the server to connect to</param>
        /// <param name="iSessionID">Session ID</param>
        /// <param name="bWait">TRUE to wait for the function to complete</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void LogoffSession(IntPtr hServer, int iSessionID, bool bWait)
        {
            // This overload uses the caller's handle and does not close it.
            if (hServer == IntPtr.Zero)
            {
                throw new Exception("WTS Server Handle Error");
            }
            bool RetVal = WTSLogoffSession(hServer, iSessionID, bWait);
            if (false == RetVal)
            {
                throw new Exception("Error logging off session: " + iSessionID.ToString(), new Win32Exception(Marshal.GetLastWin32Error()));
            }
        }

        /// <summary>
        /// The WTSDisconnectSession function disconnects the specified session from the remote desktop client. 
        /// As a result of this call, the session is handled as if the client were disconnected from the server.
        /// </summary>
        /// <param name="hServer">A handle to a handle to a Remote Desktop Session Host (RD Session Host) server. Specify a handle opened by the WTSOpenServer function, or specify WTS_CURRENT_SERVER_HANDLE to indicate the RD Session Host server on which your application is running.</param>
        /// <param name="iSessionID">The session identifier of the session to disconnect.</param>
        /// <param name="bWait">
        /// This parameter should be set to TRUE to wait for the function to complete before returning, or FALSE to return immediately.
        /// 
        /// </param>
        /// <remarks>
        /// If a user is disconnected from his or her session the session remains active, and the applications that the user was running in that session are still running. 
        /// This behavior becomes important when developing applications for users connected to a Remote Desktop Session Host (RD Session Host) server.
        /// In order to terminate a user's session, you must call the WTSLogoffSession function.</remarks>

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void DisconnectSession(IntPtr hServer, int iSessionID, bool bWait)
        {
            if (hServer == IntPtr.Zero)
            {
                throw new Exception("WTS Server Handle Error");
            }
            // Disconnecting keeps the session and its programs running; only the client connection
            // is dropped.
            bool RetVal = WTSDisconnectSession(hServer, iSessionID, bWait);
            if (false == RetVal)
            {
                throw new Exception("Error win disconnecting session: " + iSessionID.ToString(), new Win32Exception(Marshal.GetLastWin32Error()));
            }
        }

        /// <summary>
        /// Method to disconnect a user session
        /// </summary>
        /// <param name="sServerName">Name of the server to connect to</param>
        /// <param name="iSessionID">Session ID</param>
        /// <param name="bWait">TRUE to wait for the function to complete</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void DisconnectSession(string sServerName, int iSessionID, bool bWait)
        {
            IntPtr server = IntPtr.Zero;
            try
            {
                if (string.IsNullOrEmpty(sServerName))
                {
                    throw new Exception("Server name not specified");
                }
                server = OpenServer(sServerName);
                if (server == IntPtr.Zero)
                {
                    throw new Exception("Error connecting to server: ", new Win32Exception(Marshal.GetLastWin32Error()));
                }
                bool RetVal = WTSDisconnectSession(server, iSessionID, bWait);
                if (false == RetVal)
                {
                    throw new Exception("Error win disconnecting session", new Win32Exception(Marshal.GetLastWin32Error()));
                }
            }
            catch (Exception e)
            {
                throw new Exception("Error in DisconnectSession - iSessionID: " + iSessionID + " - sServerName: " + sServerName + " - bWait: " + bWait.ToString(), e);
            }
            finally
            {
                if (false != (server != IntPtr.Zero))
                {
                    CloseServer(server);
                }
            }

        }

        /// <summary>
        /// Method to send a popup message box to an interactive session with no return value. You can either specify
        /// wait for response such that the function doesnt return prior to the user clicking a button or you can
        /// Implement a local thread in .NET to wait for a response
        /// </summary>
        /// <param name="sServerName">string, FQDN or NetBios name of the server to send a message to</param>
        /// <param name="iSessionID">int, Session ID to send, if you want to send to all use WTS_CURRENT_SESSION</param>
        /// <param name="sTitle">string, Title of the message window</param>
        /// <param name="sMessage">string, Message text of the window</param>
        /// <param name="MessageBoxOptions">eMessageBoxFlags, combination of flags which indicate the choice of the user, it defines the buttons</param>
        /// <param name="Timeout">int, Time in seconds, a value of 0 will wait the maximum value of 4 billion seconds</param>
        /// <param name="bWait">True will wait for the response, else the API returns immediately</param>
        /// <returns>An integer which indicates the result</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static eSendMessageResult SendMessage(string sServerName, int iSessionID, String sTitle, String sMessage, eMessageBoxFlags MessageBoxOptions, int Timeout, bool bWait)
        {
            IntPtr server = IntPtr.Zero;
            int ResponseCode;
            bool retValue;
            // Null title or message become empty strings so that the Length calls below cannot
            // throw.
            if (sTitle == null)
            {
                sTitle = "";
            }
            if (sMessage == null)
            {
                sMessage = "";
            }
            try
            {
                if (string.IsNullOrEmpty(sServerName))
                {
                    throw new Exception("Server name not specified");
                }
                server = OpenServer(sServerName);
                if (server == IntPtr.Zero)
                {
                    throw new Exception("Error connecting to server: ", new Win32Exception(Marshal.GetLastWin32Error()));
                }
                // The lengths passed are the string Length values, and the strings are marshalled
                // with the default string setting of this import.
                retValue = WTSSendMessage(server, iSessionID, sTitle, sTitle.Length, sMessage,
                          sMessage.Length, (int)MessageBoxOptions, Timeout, out ResponseCode, bWait);
                if (false == retValue)
                {
                    throw new Exception("Error sending message",
                                        new Win32Exception(Marshal.GetLastWin32Error()));
                }
                // ResponseCode is one of the eSendMessageResult values. When bWait is false, it is
                // Async (32001) if the box was shown.
                eSendMessageResult ret = (eSendMessageResult)ResponseCode;
                return ret;
            }
            catch (Exception e)
            {
                throw new Exception("Error in SendMessage - iSessionID: " + iSessionID + " - sServerName: " + sServerName + " - bWait: " + bWait.ToString(), e);
            }
            finally
            {
                if (false != (server != IntPtr.Zero))
                {
                    CloseServer(server);
                }
            }
        }

        /// <summary>
        /// Method to send a popup message box to an interactive session with no return value. You can either specify
        /// wait for response such that the function doesnt return prior to the user clicking a button or you can
        /// Implement a local thread in .NET to wait for a response
        /// </summary>
        /// <param name="sServerName">string, FQDN or NetBios name of the server to send a message to</param>
        /// <param name="iSessionID">int, Session ID to send, if you want to send to all use WTS_CURRENT_SESSION</param>
        /// <param name="sTitle">string, Title of the message window</param>
        /// <param name="sMessage">string, Message text of the window</param>
        /// <param name="MessageBoxButtuns">System.Windows.Forms.MessageBoxButtons, type of messagebox</param>
        /// <param name="MessageBoxOptions">System.Windows.Forms.MessageBoxOptions, behaviour of the messagebox, mainly for WinForm implementations</param>
        /// <param name="MessageBoxIcons">System.Windows.Forms.MessageBoxIcon, contains the icon to display</param>
        /// <param name="DefaultButton">System.Windows.Forms.MessageBoxDefaultButton, contain the button focused</param>
        /// <param name="Timeout">int, Time in seconds, a value of 0 will wait the maximum value of 4 billion seconds</param>
        /// <param name="bWait">True will wait for the response, else the API returns immediately</param>
        /// <returns>An integer which indicates the result</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static eSendMessageResult SendMessage(string sServerName, int iSessionID, String sTitle, String sMessage,
                                        MessageBoxButtons MessageBoxButtuns,
                                        MessageBoxOptions MessageBoxOptions,
                                        MessageBoxIcon MessageBoxIcons,
                                        MessageBoxDefaultButton DefaultButton,
                                        int Timeout, bool bWait)
        {
            // 0x00040000 keeps the message box above other windows. The Windows Forms enum values
            // use the same bit values as the native message box flags, so they can be OR'ed in
            // directly. For example, OKCancel (0x1) with the Question icon (0x20) gives 0x40021.
            int mboptions = 0x00040000; // MB_TOPMOST
            mboptions |= (int)MessageBoxButtuns | (int)MessageBoxOptions | (int)MessageBoxIcons | (int)DefaultButton;
            eSendMessageResult ret = SendMessage(sServerName, iSessionID, sTitle, sMessage, (eMessageBoxFlags)mboptions, Timeout, bWait);
            return ret;
        }

        /// <summary>
        /// Method to kill a process on a server
        /// </summary>
        /// <param name="sMachine">Servername</param>
        /// <param name="ProcessID">Process ID to kill</param>
        /// <returns>void</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void wmiKillProcess(string sMachine, int ProcessID)
        {
            // The Handle property of win32_Process holds the process ID, so this selects at most
            // the one process with that ID.
            ManagementObjectSearcher query =
                new ManagementObjectSearcher("SELECT * FROM win32_Process WHERE handle = " + ProcessID);
            query.Scope = GetMangementScope(sMachine);

            ManagementObjectCollection queryCollection = null;
            try
            {
                queryCollection = query.Get();
                // Every matching object is terminated. When nothing matches, the loop does nothing
                // and no error is raised.
                foreach (ManagementObject mo in queryCollection)
                {
                    mo.InvokeMethod("Terminate", null);
                }
                return;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // The collection holds WMI resources and is disposed on every path, including when
                // Get or Terminate throws.
                if (queryCollection != null) queryCollection.Dispose();
            }
        }

        /// <summary>
        /// Method to kill a process on a server by process name.
        /// </summary>
        /// <param name="sMachine">Server name with the process to kill</param>
        /// <param name="ProcessName">Process name</param>
        /// <param name="SessionId">Session ID of the server</param>
        /// <returns>void</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void wmiKillProcess(string sMachine, string ProcessName, int SessionId)
        {
            // Backslashes are doubled first and quotes escaped second. In the other order, the
            // backslash added in front of each quote would be doubled again. For example,
            // O'Brien.exe becomes O\'Brien.exe, and a\b.exe becomes a\\b.exe. A null name becomes
            // an empty string, so the query matches only processes with an empty name.
            string safeProcessName = (ProcessName ?? "").Replace("\\", "\\\\").Replace("'", "\\'");
            ManagementObjectSearcher query =
                new ManagementObjectSearcher("SELECT * FROM win32_Process WHERE Name = '" + safeProcessName +
                                                    "' AND SessionID = " + SessionId);
            query.Scope = GetMangementScope(sMachine);

            ManagementObjectCollection queryCollection = null;
            try
            {
                queryCollection = query.Get();
                foreach (ManagementObject mo in queryCollection)
                {
                    mo.InvokeMethod("Terminate", null);
                }
                return;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (queryCollection != null) queryCollection.Dispose();
            }
        }

        /// <summary>
        /// Method to create a WMI collection of objects
        /// </summary>
        /// <param name="sMachine">Computer name or IP Address to connect to</param>
        /// <param name="sModule">WMI class name (i.e. win32_process)</param>
        /// <returns>ManagementObjectCollection of found objects</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ManagementObjectCollection GetManagementObjectCollection(string sMachine, string sModule)
        {
            ManagementObjectSearcher query =
                new ManagementObjectSearcher("SELECT * FROM " + sModule);
            // The query runs against the namespace built from the machine name; the returned
            // collection must be disposed by the caller.
            query.Scope = GetMangementScope(sMachine);
            try
            {
                return query.Get();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Method to create a WMI collection with parameters
        /// </summary>
        /// <param name="sMachine">Computer name or IP Address to connect to</param>
        /// <param name="sModule">WMI class name</param>
        /// <param name="sFilter">Where statement i.e. "Name = 'notepad.exe'"</param>
        /// <returns>ManagementObjectCollection of found objects</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ManagementObjectCollection GetManagementObjectCollection(string sMachine, string sModule, string sFilter)
        {
            ManagementObjectSearcher query =
                new ManagementObjectSearcher("SELECT * FROM " + sModule + " WHERE " + sFilter);
            query.Scope = GetMangementScope(sMachine);
            ManagementObjectCollection moc = query.Get();
            return moc;
        }

        /// <summary>
        /// Method to convert a WMI DMTF time to a .NET DateTime varaible
        /// </summary>
        /// <param name="sTime">WMI DMTF Time</param>
        /// <returns>DateTime object</returns>
        /// <seealso cref="http://msdn.microsoft.com/en-us/library/system.management.managementdatetimeconverter.aspx"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DateTime ConvertWmiTime(string sTime)
        {
            // A DMTF time string starts with yyyymmddHHMMSS. For example,
            // "20180301123045.000000+060" gives 1 March 2018 12:30:45. The fraction and the UTC
            // offset after position 14 are ignored, and the result has Kind Unspecified. A string
            // shorter than 14 characters throws ArgumentOutOfRangeException.
            DateTime dt = new DateTime(Convert.ToInt16(sTime.Substring(0, 4)), Convert.ToInt16(sTime.Substring(4, 2)), Convert.ToInt16(sTime.Substring(6, 2)),
                 Convert.ToInt16(sTime.Substring(8, 2)), Convert.ToInt16(sTime.Substring(10, 2)), Convert.ToInt16(sTime.Substring(12, 2)));
            return dt;
        }

        /// <summary>
        /// Returns the WMI ManagementClass according a certain namespace (default root\cimv2)
        /// </summary>
        /// <param name="sMachine">string, name of the computer, if not specified localhost is used</param>
        /// <param name="sModule">string, the name of the WMI class</param>
        /// <param name="sNameSpace">string, the name of the WMI namespace (default root\CIMv2)</param>
        /// <returns>ManagementObjectCollection</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ManagementClass GetManagementClass(string sMachine, string sModule, string sNameSpace)
        {
            if ((sNameSpace == "") || (null == sNameSpace))
            {
                sNameSpace = "root\\cimv2";
            }
            // The machine name is always prefixed with \\ here, and an empty or null namespace
            // falls back to root\cimv2.
            var scope = new ManagementScope("\\\\" + sMachine + "\\" + sNameSpace);
            var path = new ManagementPath(sModule);
            var opt = new ObjectGetOptions();
            ManagementClass aka = new ManagementClass(scope, path, opt);
            return aka;
        }

        /// <summary>
        /// http://www.codeproject.com/KB/system/TerminalSessionManager.aspx
        /// </summary>
        /// <param name="iErrorCode"></param>
        /// <returns></returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string GetErrorMessage(int iErrorCode)
        {
            // With FORMAT_MESSAGE_FROM_SYSTEM the text comes from the system message table, and at
            // most 255 characters are returned. An unknown code leaves the builder empty, so the
            // result is an empty string.
            System.Text.StringBuilder hexidecimal
                         = new System.Text.StringBuilder(255); int tmp; tmp = FormatMessage(FORMAT_MESSAGE_FROM_SYSTEM, IntPtr.Zero, iErrorCode, 0,
                    hexidecimal, hexidecimal.Capacity, 0);
            string sMsg = hexidecimal.ToString();
            return sMsg;
        }

        /// <summary>
        /// Field order and sizes must match the native WinStationInformation record byte for byte,
        /// because the values are read at fixed offsets. SessionId sits at byte 72 (68 + 4), and
        /// ConnectTime at 80 (72 + 4 + 4 reserved). DisconnectTime, LastInputTime and LoginTime
        /// follow at 88, 96 and 104. Reserved4 covers bytes 112 to 1207, CurrentTime sits at 1208,
        /// and the whole record is 1216 bytes. Adding, removing or resizing any field shifts every
        /// timestamp after it.
        /// </summary>
        private struct wtsWinstaPropertyInfo
        {
            /// <summary>
            /// Reserved blocks are only placeholders that keep the later fields at their offsets;
            /// their contents are never read.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 68)]
            private byte[] Reserved1;
            public uint Reserved2;
            public uint SessionId;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            private byte[] Reserved3;
            public FILETIME ConnectTime;
            public FILETIME DisconnectTime;
            public FILETIME LastInputTime;
            public FILETIME LoginTime;
            /// <summary>
            /// This 1096-byte block is what pushes CurrentTime to offset 1208; its size must stay
            /// exact.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1096)]
            private byte[] Reserved4;
            public FILETIME CurrentTime;
        }

        /// <summary>
        /// The layout must match the native process record. pProcessName is copied as an ANSI
        /// string, but pUserSid stays a raw pointer into the API buffer.
        /// </summary>
        private struct WTS_PROCESS_INFO
        {
            public int SessionID;
            public int ProcessID;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pProcessName;
            public IntPtr pUserSid;
        }

        /// <summary>
        /// The numbers follow the native connection state order, and State in WTS_SESSION_INFO is
        /// marshalled directly into this enum.
        /// </summary>
        public enum WTS_CONNECTSTATE_CLASS : int
        {
            WTSActive = 0,
            WTSConnected = 1,
            WTSConnectQuery = 2,
            WTSShadow = 3,
            WTSDisconnected = 4,
            WTSIdle = 5,
            WTSListen = 6,
            WTSReset = 7,
            WTSDown = 8,
            WTSInit = 9,
        }

        /// <summary>
        /// The numbers are the native message box result codes. Timeout (32000) and Async (32001)
        /// are the extra codes the remote message call can return.
        /// </summary>
        public enum eSendMessageResult : int
        {
            Abort = 3,
            Cancle = 2,
            Ignore = 5,
            No = 7,
            OK = 1,
            Retry = 4,
            Yes = 6,
            Async = 32001,
            Timeout = 32000,
        }

        /// <summary>
        /// The layout must match the native record: session ID, a pointer to the ANSI session name,
        /// then the state. The string is copied when the record is read.
        /// </summary>
        private struct WTS_SESSION_INFO
        {
            public int SessionID;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pSessionName;
            public WTS_CONNECTSTATE_CLASS State;
        }
    }
}
