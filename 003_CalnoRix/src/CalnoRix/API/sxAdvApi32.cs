/*
 * Declares the advapi32 entry points and marshaling types that are used to work with Windows
 * services and logon tokens, and holds no logic of its own. A caller opens the service control
 * manager with OpenSCManager, then passes that handle to OpenService or EnumServicesStatus, and
 * uses the service handle with QueryServiceConfig or ChangeServiceConfig. The structures here
 * describe the native buffers those calls fill. The logon declarations cover getting a token with
 * LogonUser, duplicating it, reverting impersonation and starting a process under other
 * credentials. Functions declared with SetLastError = true let callers read the failure code
 * through Marshal.GetLastWin32Error.
 */
using System;
using System.DirectoryServices;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;

namespace CalnoRix.API
{
    public class sxAdvApi32
    {
        #region Structures

        /// <summary>
        /// SERVICE_WIN32 is the OR of the own-process and share-process bits (0x10 | 0x20 = 0x30),
        /// so passing it to EnumServicesStatus selects both kinds of service.
        /// </summary>
        [Flags()]
        public enum SERVICE_TYPES : int
        {
            SERVICE_KERNEL_DRIVER       = 0x00000001,
            SERVICE_FILE_SYSTEM_DRIVER  = 0x00000002,
            SERVICE_WIN32_OWN_PROCESS   = 0x00000010,
            SERVICE_WIN32_SHARE_PROCESS = 0x00000020,
            SERVICE_WIN32               = 0x00000030,
            SERVICE_INTERACTIVE_PROCESS = 0x00000100,
        }

        /// <summary>
        /// SERVICE_STATE_ALL is ACTIVE | INACTIVE (1 | 2 = 3), so enumeration with it returns
        /// services in either state.
        /// </summary>
        [Flags()]
        public enum SERVICE_STATES : int
        {
            SERVICE_ACTIVE      = 0x00000001,
            SERVICE_INACTIVE    = 0x00000002,
            SERVICE_STATE_ALL   = 0x00000003,
        }

        /// <summary>
        /// LOGON32_PROVIDER_DEFAULT (0) is the value for LogonUser's dwLogonProvider argument,
        /// while the other members are dwLogonType values; both arguments are declared as int.
        /// </summary>
        public enum e_LOGON_TYPE : int
        {
            LOGON32_PROVIDER_DEFAULT       = 0,
            LOGON32_LOGON_INTERACTIVE      = 2,
            LOGON32_LOGON_NETWORK          = 3,
            LOGON32_LOGON_BATCH            = 4,
            LOGON32_LOGON_SERVICE          = 5,
            LOGON32_LOGON_UNLOCK           = 7,
            LOGON32_LOGON_NETWORK_CLEARTEXT= 8,
            LOGON32_LOGON_NEW_CREDENTIALS  = 9
        }

        /// <summary>
        /// Pack = 1 with seven 4-byte fields gives a 28-byte layout with no padding, matching the
        /// native SERVICE_STATUS.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SERVICE_STATUS
        {
            /// <summary>
            /// Computed once, when the type is initialized, as the unmanaged size, so callers can
            /// step through a native array of these without recomputing it.
            /// </summary>
            public static readonly Int32 SizeOf = System.Runtime.InteropServices.Marshal.SizeOf(typeof(sxAdvApi32.SERVICE_STATUS));

            public SERVICE_TYPES  dwServiceType;
            public SERVICE_STATES dwCurrentState;
            public UInt32         dwControlsAccepted;
            public UInt32         dwWin32ExitCode;
            public UInt32         dwServiceSpecificExitCode;
            public UInt32         dwCheckPoint;
            public UInt32         dwWaitHint;
        };

        /// <summary>
        /// EnumServicesStatus writes an array of these at the start of the caller's buffer, with
        /// the two string pointers aimed at text stored later in the same buffer. Entry i is
        /// therefore read at offset i * SizeOf, and that size depends on pointer width: two
        /// pointers plus 28 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ENUM_SERVICE_STATUS
        {
            public static readonly Int32 SizeOf = System.Runtime.InteropServices.Marshal.SizeOf(typeof(sxAdvApi32.ENUM_SERVICE_STATUS));

            [MarshalAs(UnmanagedType.LPWStr)]
            public string                pServiceName;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string                pDisplayName;
            public SERVICE_STATUS        ServiceStatus;
        };

        /// <summary>
        /// QueryServiceConfig fills a caller buffer with this structure followed by the strings it
        /// points to, so the buffer must be larger than the structure itself.
        /// </summary>
        public struct QUERY_SERVICE_CONFIG
        {
            [MarshalAs(UnmanagedType.U4)]
            public uint      dwServiceType;
            [MarshalAs(UnmanagedType.U4)]
            public uint      dwStartType;
            [MarshalAs(UnmanagedType.U4)]
            public uint      dwErrorControl;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string    lpBinaryPathName;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string    lpLoadOrderGroup;
            [MarshalAs(UnmanagedType.U4)]
            public uint      dwTagID;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string    lpDependencies;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string    lpServiceStartName;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string    lpDisplayName;
        }

        #endregion


        #region Win32 Constants

        /// <summary>
        /// Passing SERVICE_NO_CHANGE as the type, start or error-control argument of
        /// ChangeServiceConfig leaves that setting as it is. A null string argument does the same
        /// for string settings.
        /// </summary>
        public const UInt32 SERVICE_NO_CHANGE            = 0xFFFFFFFF;
        public const UInt32 SERVICE_QUERY_CONFIG         = 0x0001;
        public const UInt32 SERVICE_CHANGE_CONFIG        = 0x0002;
        public const UInt32 SERVICE_QUERY_STATUS         = 0x0004;
        public const UInt32 SERVICE_ENUMERATE_DEPENDENTS = 0x0008;
        public const UInt32 SERVICE_START                = 0x0010;
        public const UInt32 SERVICE_STOP                 = 0x0020;
        public const UInt32 SERVICE_PAUSE_CONTINUE       = 0x0040;
        public const UInt32 SERVICE_INTERROGATE          = 0x0080;
        public const UInt32 SERVICE_USER_DEFINED_CONTROL = 0x0100;
        public const UInt32 STANDARD_RIGHTS_REQUIRED     = 0xF0000;
        /// <summary>
        /// Standard rights plus every service-specific bit: 0xF0000 | 0x1FF = 0xF01FF.
        /// </summary>
        public const UInt32 SERVICE_ALL_ACCESS           = STANDARD_RIGHTS_REQUIRED | SERVICE_QUERY_CONFIG | SERVICE_CHANGE_CONFIG | SERVICE_QUERY_STATUS | SERVICE_ENUMERATE_DEPENDENTS | SERVICE_START | SERVICE_STOP | SERVICE_PAUSE_CONTINUE | SERVICE_INTERROGATE | SERVICE_USER_DEFINED_CONTROL;
        /// <summary>
        /// The six low bits 0x01 through 0x20 are the service-manager rights, giving 0xF0000 | 0x3F
        /// = 0xF003F.
        /// </summary>
        public const UInt32 SC_MANAGER_ALL_ACCESS        = STANDARD_RIGHTS_REQUIRED | 0x0001 | 0x0002 | 0x0004 | 0x0008 | 0x0010 | 0x0020;

      #endregion



      #region External Functions

      /// <summary>
      /// Returns nonzero on success and writes the new token handle to phToken; that handle belongs
      /// to the caller.
      /// </summary>
      [DllImport("advapi32.dll", SetLastError = true)]
      public static extern int LogonUser(
         string lpszUserName,
         string lpszDomain,
         string lpszPassword,
         int    dwLogonType,
         int    dwLogonProvider,
         ref IntPtr phToken);

      /// <summary>
      /// impersonationLevel takes a SECURITY_IMPERSONATION_LEVEL value as an int, and the function
      /// returns nonzero on success with the copy in hNewToken.
      /// </summary>
      [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
      public static extern int DuplicateToken(
         IntPtr hToken,
         int    impersonationLevel,
         ref IntPtr hNewToken);

      /// <summary>
      /// Ends any impersonation on the calling thread.
      /// </summary>
      [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
      public static extern bool RevertToSelf();

      /// <summary>
      /// The command line is a StringBuilder because the native function may write into that
      /// buffer. CharSet.Auto resolves to Unicode on Windows NT, which matches this W entry point.
      /// </summary>
      [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
      public static extern bool CreateProcessWithLogonW(
            String                  lpszUsername,
            String                  lpszDomain,
            String                  lpszPassword,
            int                     dwLogonFlags,
            String                  applicationName,
            System.Text.StringBuilder commandLine,
            UInt32                  creationFlags,
            IntPtr                  environment,
            String                  currentDirectory,
            ref   StartUpInfo       sui,
            out   ProcessInformation processInfo);

      /// <summary>
      /// When cbBufSize is too small, the call fails and reports the size it needs in
      /// pcbBytesNeeded. The usual sequence is to call once, allocate that many bytes, and call
      /// again.
      /// </summary>
      [DllImport("advapi32.dll", CharSet=CharSet.Unicode, SetLastError=true)]
      public static extern bool QueryServiceConfig(IntPtr hService, IntPtr intPtrQueryConfig, UInt32 cbBufSize, out UInt32 pcbBytesNeeded);

      /// <summary>
      /// A null machine name targets the local computer, and a null database name opens the active
      /// services database.
      /// </summary>
      [DllImport("advapi32.dll", CharSet=CharSet.Unicode, SetLastError=true)]
      public static extern IntPtr OpenSCManager(string lpMachineName, string lpDatabaseName, UInt32 dwDesiredAccess);

      [DllImport("advapi32.dll", CharSet=CharSet.Unicode, SetLastError=true)]
      public static extern IntPtr OpenService(IntPtr hSCManager, string lpServiceName, UInt32 dwDesiredAccess);

      /// <summary>
      /// The W entry is named explicitly with ExactSpelling. When the buffer fills, the call fails
      /// with ERROR_MORE_DATA; lpResumeHandle starts at 0 and is passed back unchanged to continue
      /// from where the last call stopped.
      /// </summary>
      [DllImport("advapi32.dll", EntryPoint = "EnumServicesStatusW", ExactSpelling = true, SetLastError = true)]
      public static extern bool EnumServicesStatus(
            IntPtr hSCManager,
            SERVICE_TYPES dwServiceType,
            SERVICE_STATES dwServiceState,
            IntPtr lpServices,
            int cbBufSize,
            ref int pcbBytesNeeded,
            ref int lpServicesReturned,
            ref int lpResumeHandle);

      /// <summary>
      /// lpdwTagId is an IntPtr so that IntPtr.Zero can be passed when no tag is wanted.
      /// </summary>
      [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
      public static extern bool ChangeServiceConfig(
              IntPtr  hService,
            UInt32  nServiceType,
            UInt32   nStartType,
            UInt32   nErrorControl,
            string  lpBinaryPathName,
            string  lpLoadOrderGroup,
            IntPtr  lpdwTagId,
            string  lpDependencies,
            string  lpServiceStartName,
            string  lpPassword,
            string  lpDisplayName
           );

      #endregion
   }
}
