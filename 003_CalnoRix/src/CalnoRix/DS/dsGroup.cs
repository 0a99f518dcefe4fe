using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Security.Principal;
using CalnoRix.DS.Cache;

namespace CalnoRix.DS
{
    /// <summary>
    /// A group of the directory.
    /// </summary>
    public class dsGroup : dsSecurableObject
    {
        public dsGroup(DirectoryEntry oDE)
            : base(e_ADType.Group, oDE)
        {
        }

        public dsGroup(SecurityIdentifier oSID)
            : base(e_ADType.Group, dsCache.UnkownAccountsCache.GetAccount(oSID))
        {
        }

        public dsGroup(dsUnknownAccount oUKA)
            : base(e_ADType.Group, oUKA)
        {
        }

        /// <summary>
        /// The group's members, by SID, searched in the group's domain: the direct ones
        /// (memberOf), or with bRecursive those of nested groups too (LDAP_MATCHING_RULE_IN_CHAIN).
        /// bExpandPrimary adds the accounts whose primary group this is, bShowSelf the group
        /// itself. A member that cannot be read throws with bThrowOnError, else it is reported
        /// through evntNonCriticalErrorEvent and skipped.
        /// </summary>
        public Dictionary<SecurityIdentifier, dsUnknownAccount> GetMembers(bool bExpandPrimary, bool bRecursive, bool bThrowOnError, bool bShowSelf)
        {
            Dictionary<SecurityIdentifier, dsUnknownAccount> dicMembers = new Dictionary<SecurityIdentifier, dsUnknownAccount>();
            string sDN = sDistinguishedName;
            string sPath = oDE.Path;
            // "LDAP://server/<DN or SID>" keeps the server; "LDAP://<...>" binds serverless.
            int iStart = sPath.IndexOf("//", StringComparison.Ordinal) + 2;
            int iSlash = sPath.IndexOf('/', iStart);
            string sPrefix = (iSlash > iStart && sPath.Substring(iStart, iSlash - iStart).IndexOf('=') < 0) ? sPath.Substring(0, iSlash + 1) : sPath.Substring(0, iStart);
            int iDC = sDN.IndexOf("DC=", StringComparison.OrdinalIgnoreCase);
            string sRoot = sPrefix + (iDC < 0 ? sDN : sDN.Substring(iDC));

            string sFilter = "(memberOf" + (bRecursive ? ":1.2.840.113556.1.4.1941:" : "") + "=" + dsHelper.EscapeFilterValue(sDN) + ")";
            if (bExpandPrimary)
                sFilter = "(|" + sFilter + "(primaryGroupID=" + sSID.Substring(sSID.LastIndexOf('-') + 1) + "))";

            using (DirectoryEntry oRoot = new DirectoryEntry(sRoot))
            using (DirectorySearcher oSearcher = new DirectorySearcher(oRoot, sFilter, new string[] { "objectSid", "distinguishedName" }, SearchScope.Subtree))
            {
                oSearcher.PageSize = 1000;
                using (SearchResultCollection oResults = oSearcher.FindAll())
                {
                    foreach (SearchResult oResult in oResults)
                    {
                        try
                        {
                            if (oResult.Properties["objectSid"].Count == 0)
                                throw new dsUnknownAccount.UnsupportedObjectFoundException("The member '" + oResult.Path + "' of '" + sDN + "' has no SID.");
                            SecurityIdentifier oMemberSID = new SecurityIdentifier((byte[])oResult.Properties["objectSid"][0], 0);
                            if (!dicMembers.ContainsKey(oMemberSID))
                                dicMembers.Add(oMemberSID, dsCache.UnkownAccountsCache.GetAccount(oMemberSID));
                        }
                        catch (Exception exp)
                        {
                            if (bThrowOnError) throw;
                            FireNonCriticalErrorEvent(exp);
                        }
                    }
                }
            }

            if (bShowSelf && !dicMembers.ContainsKey(oSID))
                dicMembers.Add(oSID, ToUnknownAccount());
            return dicMembers;
        }
    }
}
