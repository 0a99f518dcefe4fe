using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace CalnoRix.API
{
    /// <summary>
    /// The domains trusted by this computer's domain (DsEnumerateDomainTrusts) and the closest
    /// domain controller of a domain (DsGetDcName). A failed call throws a Win32Exception.
    /// </summary>
    public class DomainLister
    {
        #region Structures

        [Flags]
        private enum DS_DOMAIN_TRUST_TYPE : uint
        {
            DS_DOMAIN_IN_FOREST = 0x0001,
            DS_DOMAIN_DIRECT_OUTBOUND = 0x0002,
            DS_DOMAIN_TREE_ROOT = 0x0004,
            DS_DOMAIN_PRIMARY = 0x0008,
            DS_DOMAIN_NATIVE_MODE = 0x0010,
            DS_DOMAIN_DIRECT_INBOUND = 0x0020
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct DS_DOMAIN_TRUSTS
        {
            [MarshalAs(UnmanagedType.LPWStr)]
            public string NetbiosDomainName;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string DnsDomainName;
            public uint Flags;
            public uint ParentIndex;
            public uint TrustType;
            public uint TrustAttributes;
            public IntPtr DomainSid;
            public Guid DomainGuid;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct DOMAIN_CONTROLLER_INFO
        {
            [MarshalAs(UnmanagedType.LPWStr)]
            public string DomainControllerName;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string DomainControllerAddress;
            public uint DomainControllerAddressType;
            public Guid DomainGuid;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string DomainName;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string DnsForestName;
            public uint Flags;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string DcSiteName;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string ClientSiteName;
        }

        #endregion

        #region External Functions

        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int DsEnumerateDomainTrusts(string ServerName, DS_DOMAIN_TRUST_TYPE Flags, out IntPtr Domains, out uint DomainCount);

        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int DsGetDcName(string ComputerName, string DomainName, IntPtr DomainGuid, string SiteName, uint Flags, out IntPtr DomainControllerInfo);

        /// <summary>DS_DIRECTORY_SERVICE_REQUIRED | DS_RETURN_DNS_NAME</summary>
        private const uint DS_DC_FLAGS = 0x00000010 | 0x40000000;

        #endregion

        #region Functions

        /// <summary>
        /// Every domain of the forest and every domain trusted directly, as seen from this computer.
        /// </summary>
        public static DS_DOMAIN_TRUSTS[] GetTrustedDomains()
        {
            IntPtr pDomains = IntPtr.Zero;
            uint iCount = 0;
            try
            {
                int iRet = DsEnumerateDomainTrusts(null,
                    DS_DOMAIN_TRUST_TYPE.DS_DOMAIN_IN_FOREST | DS_DOMAIN_TRUST_TYPE.DS_DOMAIN_DIRECT_OUTBOUND |
                    DS_DOMAIN_TRUST_TYPE.DS_DOMAIN_TREE_ROOT | DS_DOMAIN_TRUST_TYPE.DS_DOMAIN_PRIMARY |
                    DS_DOMAIN_TRUST_TYPE.DS_DOMAIN_NATIVE_MODE | DS_DOMAIN_TRUST_TYPE.DS_DOMAIN_DIRECT_INBOUND,
                    out pDomains, out iCount);
                if (iRet != 0) throw new Win32Exception(iRet);

                DS_DOMAIN_TRUSTS[] arrRet = new DS_DOMAIN_TRUSTS[iCount];
                int iSize = Marshal.SizeOf(typeof(DS_DOMAIN_TRUSTS));
                for (int i = 0; i < iCount; i++)
                    arrRet[i] = (DS_DOMAIN_TRUSTS)Marshal.PtrToStructure(new IntPtr(pDomains.ToInt64() + i * iSize), typeof(DS_DOMAIN_TRUSTS));
                return arrRet;
            }
            finally
            {
                if (pDomains != IntPtr.Zero) apiNet.NetApiBufferFree(pDomains);
            }
        }

        /// <summary>
        /// The closest domain controller of sDomainName (DNS or NetBIOS name).
        /// </summary>
        public static DOMAIN_CONTROLLER_INFO GetDCInfo(string sDomainName)
        {
            IntPtr pInfo = IntPtr.Zero;
            try
            {
                int iRet = DsGetDcName(null, sDomainName, IntPtr.Zero, null, DS_DC_FLAGS, out pInfo);
                if (iRet != 0) throw new Win32Exception(iRet);
                return (DOMAIN_CONTROLLER_INFO)Marshal.PtrToStructure(pInfo, typeof(DOMAIN_CONTROLLER_INFO));
            }
            finally
            {
                if (pInfo != IntPtr.Zero) apiNet.NetApiBufferFree(pInfo);
            }
        }

        #endregion
    }
}
