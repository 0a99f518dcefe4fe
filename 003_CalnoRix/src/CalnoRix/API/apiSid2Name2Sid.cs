using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;

namespace CalnoRix.API
{
    /// <summary>
    /// Account name to SID and back (advapi32 LookupAccountName / LookupAccountSid). A failed
    /// lookup throws a Win32Exception.
    /// </summary>
    public class apiSid2Name2Sid
    {
        #region Structures

        /// <summary>
        /// SID_NAME_USE
        /// </summary>
        public enum e_ACCOUNT_TYPE
        {
            SidTypeUser = 1,
            SidTypeGroup,
            SidTypeDomain,
            SidTypeAlias,
            SidTypeWellKnownGroup,
            SidTypeDeletedAccount,
            SidTypeInvalid,
            SidTypeUnknown,
            SidTypeComputer,
            SidTypeLabel
        }

        public struct s_AccountInfo
        {
            public SecurityIdentifier oSID;
            public string sAccountName;
            /// <summary>The domain (or computer) that holds the account.</summary>
            public string sAuthority;
            public e_ACCOUNT_TYPE eAccountType;
        }

        #endregion

        #region External Functions

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool LookupAccountName(string lpSystemName, string lpAccountName, byte[] Sid, ref uint cbSid,
            StringBuilder ReferencedDomainName, ref uint cchReferencedDomainName, out e_ACCOUNT_TYPE peUse);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool LookupAccountSid(string lpSystemName, byte[] Sid, StringBuilder lpName, ref uint cchName,
            StringBuilder ReferencedDomainName, ref uint cchReferencedDomainName, out e_ACCOUNT_TYPE peUse);

        private const int ERROR_INSUFFICIENT_BUFFER = 122;

        #endregion

        #region Functions

        /// <summary>
        /// Looks the account up on sSystemName (null: the local computer).
        /// </summary>
        public static s_AccountInfo GetSID(string sAccountName, string sSystemName)
        {
            byte[] arrSid = new byte[68];
            uint cbSid = (uint)arrSid.Length;
            StringBuilder sbDomain = new StringBuilder(256);
            uint cchDomain = (uint)sbDomain.Capacity;
            e_ACCOUNT_TYPE eUse;
            if (!LookupAccountName(sSystemName, sAccountName, arrSid, ref cbSid, sbDomain, ref cchDomain, out eUse))
            {
                int iErr = Marshal.GetLastWin32Error();
                if (iErr != ERROR_INSUFFICIENT_BUFFER) throw new Win32Exception(iErr);
                arrSid = new byte[cbSid];
                sbDomain = new StringBuilder((int)cchDomain);
                if (!LookupAccountName(sSystemName, sAccountName, arrSid, ref cbSid, sbDomain, ref cchDomain, out eUse))
                    throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            s_AccountInfo oRet = new s_AccountInfo();
            oRet.oSID = new SecurityIdentifier(arrSid, 0);
            oRet.sAccountName = sAccountName;
            oRet.sAuthority = sbDomain.ToString();
            oRet.eAccountType = eUse;
            return oRet;
        }

        /// <summary>
        /// Looks the SID up on sSystemName (null: the local computer).
        /// </summary>
        public static s_AccountInfo GetName(string sSystemName, SecurityIdentifier oSID)
        {
            byte[] arrSid = new byte[oSID.BinaryLength];
            oSID.GetBinaryForm(arrSid, 0);
            StringBuilder sbName = new StringBuilder(256);
            uint cchName = (uint)sbName.Capacity;
            StringBuilder sbDomain = new StringBuilder(256);
            uint cchDomain = (uint)sbDomain.Capacity;
            e_ACCOUNT_TYPE eUse;
            if (!LookupAccountSid(sSystemName, arrSid, sbName, ref cchName, sbDomain, ref cchDomain, out eUse))
            {
                int iErr = Marshal.GetLastWin32Error();
                if (iErr != ERROR_INSUFFICIENT_BUFFER) throw new Win32Exception(iErr);
                sbName = new StringBuilder((int)cchName);
                sbDomain = new StringBuilder((int)cchDomain);
                if (!LookupAccountSid(sSystemName, arrSid, sbName, ref cchName, sbDomain, ref cchDomain, out eUse))
                    throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            s_AccountInfo oRet = new s_AccountInfo();
            oRet.oSID = oSID;
            oRet.sAccountName = sbName.ToString();
            oRet.sAuthority = sbDomain.ToString();
            oRet.eAccountType = eUse;
            return oRet;
        }

        #endregion
    }
}
