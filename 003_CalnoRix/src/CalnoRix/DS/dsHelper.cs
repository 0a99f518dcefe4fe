using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Drawing;
using ActiveDs;
using libCalnoRixCommon.Properties;

namespace CalnoRix.DS
{
    /// <summary>
    /// Reports an error the caller went on without.
    /// </summary>
    public delegate void dlgNonCriticalErrorEvent(Exception exp);

    /// <summary>
    /// Helpers over directory paths, object classes and large-integer values.
    /// </summary>
    public static class dsHelper
    {
        #region DN
        /// <summary>
        /// Readable form of a DN or LDAP path: "LDAP://srv/CN=john,OU=Sales,DC=corp,DC=example"
        /// gives "corp.example/Sales/john", "DC=a,DC=b" gives "a.b".
        /// </summary>
        public static string ParseDN(string sDN)
        {
            if (string.IsNullOrEmpty(sDN)) return sDN;
            string s = sDN;
            int iScheme = s.IndexOf("://", StringComparison.Ordinal);
            if (iScheme >= 0)
            {
                s = s.Substring(iScheme + 3);
                int iSlash = s.IndexOf('/');
                // "LDAP://DC=a,DC=b" has no server part.
                if (iSlash >= 0 && s.Substring(0, iSlash).IndexOf('=') < 0)
                    s = s.Substring(iSlash + 1);
            }

            List<string> lstDomain = new List<string>();
            List<string> lstPath = new List<string>();
            foreach (string sRDN in SplitDN(s))
            {
                int iEq = sRDN.IndexOf('=');
                if (iEq < 0) continue;
                string sType = sRDN.Substring(0, iEq).Trim();
                string sValue = sRDN.Substring(iEq + 1).Trim().Replace("\\,", ",");
                if (string.Equals(sType, "DC", StringComparison.OrdinalIgnoreCase))
                    lstDomain.Add(sValue);
                else
                    lstPath.Insert(0, sValue);
            }
            string sResult = string.Join(".", lstDomain.ToArray());
            foreach (string sPart in lstPath)
                sResult += "/" + sPart;
            return sResult;
        }

        /// <summary>
        /// Splits a DN at the commas that are not escaped with '\'.
        /// </summary>
        private static List<string> SplitDN(string sDN)
        {
            List<string> lst = new List<string>();
            int iStart = 0;
            for (int i = 0; i < sDN.Length; i++)
            {
                if (sDN[i] == '\\') { i++; continue; }
                if (sDN[i] == ',')
                {
                    lst.Add(sDN.Substring(iStart, i - iStart));
                    iStart = i + 1;
                }
            }
            lst.Add(sDN.Substring(iStart));
            return lst;
        }

        /// <summary>
        /// Escapes a value for an LDAP filter (RFC 4515).
        /// </summary>
        internal static string EscapeFilterValue(string sValue)
        {
            return sValue.Replace("\\", "\\5c").Replace("*", "\\2a").Replace("(", "\\28").Replace(")", "\\29").Replace("\0", "\\00");
        }
        #endregion

        #region Types and images
        public static e_ADType GetADType(DirectoryEntry oDE)
        {
            return GetADType(oDE.Properties["objectClass"]);
        }

        public static e_ADType GetADType(SearchResult oSR)
        {
            return GetADType(oSR.Properties["objectClass"]);
        }

        public static e_ADType GetADType(string sObjectClass)
        {
            return GetADType(new string[] { sObjectClass });
        }

        /// <summary>
        /// The type of an object from its objectClass values; a computer is also of class user,
        /// so computer is tested first.
        /// </summary>
        private static e_ADType GetADType(IEnumerable colClasses)
        {
            List<string> lst = new List<string>();
            if (colClasses != null)
                foreach (object o in colClasses)
                    if (o != null) lst.Add(o.ToString().ToLower());
            if (lst.Count == 0) return e_ADType.Unknown;
            if (lst.Contains("computer")) return e_ADType.Computer;
            if (lst.Contains("group")) return e_ADType.Group;
            if (lst.Contains("user") || lst.Contains("inetorgperson")) return e_ADType.User;
            if (lst.Contains("organizationalunit")) return e_ADType.OU;
            if (lst.Contains("domaindns") || lst.Contains("domain")) return e_ADType.Domain;
            if (lst.Contains("container") || lst.Contains("builtindomain")) return e_ADType.Container;
            return e_ADType.Other;
        }

        /// <summary>
        /// True when the mask holds exactly one type.
        /// </summary>
        public static bool IsSpecificType(e_ADType eType)
        {
            int i = (int)eType;
            return i != 0 && (i & (i - 1)) == 0;
        }

        public static Image GetImage(e_ADType eType)
        {
            switch (eType)
            {
                case e_ADType.User: return Resources.ADUser_16;
                case e_ADType.Group: return Resources.ADGroup_16;
                case e_ADType.Computer: return Resources.ADComputer_16;
                case e_ADType.OU: return Resources.ADOU_16;
                case e_ADType.Container: return Resources.ADContainer_16;
                case e_ADType.Domain: return Resources.ADDomain_16;
                default: return Resources.ADObjects2_16;
            }
        }

        public static Image GetImage(string sObjectClass)
        {
            return GetImage(GetADType(sObjectClass));
        }
        #endregion

        #region Large integers
        /// <summary>
        /// The directory's large-integer (FILETIME) form of a time.
        /// </summary>
        public static long DateTimeToLargeInt(DateTime dt)
        {
            return dt.ToFileTimeUtc();
        }

        /// <summary>
        /// An interval stored as a large integer of 100 ns units; the directory stores intervals
        /// such as maxPwdAge as negative numbers.
        /// </summary>
        public static TimeSpan LargeIntToTimeSpan(IADsLargeInteger oLargeInt)
        {
            long lValue = ((long)oLargeInt.HighPart << 32) | (uint)oLargeInt.LowPart;
            if (lValue == long.MinValue) return TimeSpan.MaxValue;
            return TimeSpan.FromTicks(Math.Abs(lValue));
        }
        #endregion
    }
}
