using System;
using System.Runtime.InteropServices;

namespace CalnoRix.API
{
    /// <summary>
    /// netapi32 declarations for listing the servers of a domain (NetServerEnum).
    /// </summary>
    public class apiNet
    {
        #region Enums

        public enum PLATFORM_ID
        {
            PLATFORM_ID_DOS = 300,
            PLATFORM_ID_OS2 = 400,
            PLATFORM_ID_NT = 500,
            PLATFORM_ID_OSF = 600,
            PLATFORM_ID_VMS = 700
        }

        /// <summary>
        /// The SV_TYPE_* server type bits; DEFAULT is no bit.
        /// </summary>
        [Flags]
        public enum SV_101_TYPES : uint
        {
            DEFAULT = 0x00000000,
            WORKSTATION = 0x00000001,
            SERVER = 0x00000002,
            SQLSERVER = 0x00000004,
            DOMAIN_CTRL = 0x00000008,
            DOMAIN_BAKCTRL = 0x00000010,
            TIME_SOURCE = 0x00000020,
            AFP = 0x00000040,
            NOVELL = 0x00000080,
            DOMAIN_MEMBER = 0x00000100,
            PRINTQ_SERVER = 0x00000200,
            DIALIN_SERVER = 0x00000400,
            XENIX_SERVER = 0x00000800,
            NT = 0x00001000,
            WFW = 0x00002000,
            MFPN_SERVER = 0x00004000,
            SERVER_NT = 0x00008000,
            POTENTIAL_BROWSER = 0x00010000,
            BACKUP_BROWSER = 0x00020000,
            MASTER_BROWSER = 0x00040000,
            DOMAIN_MASTER = 0x00080000,
            SERVER_OSF = 0x00100000,
            SERVER_VMS = 0x00200000,
            WINDOWS = 0x00400000,
            DFS = 0x00800000,
            CLUSTER_NT = 0x01000000,
            TERMINALSERVER = 0x02000000,
            CLUSTER_VS_NT = 0x04000000,
            DCE = 0x10000000,
            ALTERNATE_XPORT = 0x20000000,
            LOCAL_LIST_ONLY = 0x40000000,
            DOMAINENUM = 0x80000000,
            ALL = 0xFFFFFFFF
        }

        #endregion

        #region Structures

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SERVER_INFO_100
        {
            public PLATFORM_ID sv100_platform_id;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string sv100_name;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SERVER_INFO_101
        {
            public int sv101_platform_id;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string sv101_name;
            public uint sv101_version_major;
            public uint sv101_version_minor;
            public SV_101_TYPES sv101_type;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string sv101_comment;
        }

        #endregion

        #region External Functions

        /// <summary>
        /// level is 100 or 101; servertype is a mask of SV_101_TYPES; a null domain is the primary
        /// domain. Free bufptr with NetApiBufferFree.
        /// </summary>
        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        public static extern enNET_API_STATUS NetServerEnum(
            string servername,
            int level,
            out IntPtr bufptr,
            int prefmaxlen,
            out int entriesread,
            out int totalentries,
            SV_101_TYPES servertype,
            string domain,
            IntPtr resume_handle);

        [DllImport("netapi32.dll")]
        public static extern enNET_API_STATUS NetApiBufferFree(IntPtr Buffer);

        #endregion
    }
}
