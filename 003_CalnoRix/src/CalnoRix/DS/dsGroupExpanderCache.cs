using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.DirectoryServices;
using ActiveDs;

namespace CalnoRix.DS
{
    /// <summary>
    /// Provides a class cache for expanding AD groups
    /// </summary>
    public class dsGroupExpanderCache
    {
        public delegate void dlgErrorOccured(string sError);
        public delegate void dlgNonCriticalErrorOccured(Exception exp);
        public event dlgErrorOccured evntErrorOccured;
        public event dlgNonCriticalErrorOccured evntNonCriticalErrorOccured;

        /// <summary>
        /// Cache of flattened memberships, keyed by the group's SID string in lower case together with
        /// the primary and show-self flags (GetCacheKey). A user maps to an empty dictionary; a
        /// non-expanded local group is not cached.
        /// </summary>
        private Dictionary<string, Dictionary<SecurityIdentifier, dsUnknownAccount>> dicExpadGroups;

        internal dsGroupExpanderCache()
        {
            dicExpadGroups = new Dictionary<string, Dictionary<SecurityIdentifier, dsUnknownAccount>>();
        }

        /// <summary>
        /// Expands an unknown account, making a group object out of it, and retrieving hits members. Replies depend on wether the group is a local group or not
        /// </summary>
        /// <param name="oUKAccount">The unknown account to expand</param>
        /// <param name="bExapndIfLocal">Try to expand if the group is local</param>
        /// <param name="bExpandprimary">If true the primary users of the group will be expanded as well</param>
        /// <returns>The "flattened" group</returns>
        public Dictionary<SecurityIdentifier, dsUnknownAccount> ExpandGroup(dsUnknownAccount oUKAccount, bool bExapndIfLocal, bool bExpandprimary)
        {
            return this.ExpandGroup(oUKAccount, bExapndIfLocal, bExpandprimary, false);
        }

        /// <summary>
        /// Expands an unknown account, making a group object out of it, and retrieving hits members. Replies depend on wether the group is a local group or not
        /// </summary>
        /// <param name="oUKAccount">The unknown account to expand</param>
        /// <param name="bExapndIfLocal">Try to expand if the group is local</param>
        /// <param name="bExpandprimary">If true the primary users of the group will be expanded as well</param>
        /// <param name="bShowSelf">If true show the group in the results as well</param>
        /// <returns>The "flattened" group</returns>
        public Dictionary<SecurityIdentifier, dsUnknownAccount> ExpandGroup(dsUnknownAccount oUKAccount, bool bExapndIfLocal, bool bExpandprimary, bool bShowSelf)
        {
            try
            {
                if (oUKAccount == null)
                    throw new Exception("Input account was null");

                // The cache is checked before the account type. A user returns the cached empty
                // dictionary (ExpandUser).
                string sKey = GetCacheKey(oUKAccount, bExpandprimary, bShowSelf);
                if (this.dicExpadGroups.ContainsKey(sKey))
                    return this.dicExpadGroups[sKey];

                if (!oUKAccount.bIsGroupOrAlias)
                    return this.ExpandUser(sKey);

                if (oUKAccount.bIsDomainMember)
                    return this.ExpandDomainGroup(oUKAccount, bExpandprimary, bShowSelf);

                if (bExapndIfLocal)
                    return this.ExpandLocalGroup(oUKAccount, bExpandprimary, bShowSelf);

                // Not cached, so a later call that asks for local expansion still expands it.
                return new Dictionary<SecurityIdentifier, dsUnknownAccount>();
            }
            catch (Exception e)
            {
                // Every failure is wrapped. The message is the account name, or the flag values
                // when the input was null.
                throw new Exception(oUKAccount == null ? "Input account cannot be null" + Environment.NewLine + "Expand Local: " + bExapndIfLocal.ToString() + Environment.NewLine + "Show membership: " + bExpandprimary.ToString() : oUKAccount.sAccountName, e);
            }
        }

        /// <summary>
        /// Clears the cache
        /// </summary>
        public void ClearCache()
        {
            // After clearing, every later expansion queries the directory again.
            this.dicExpadGroups.Clear();
        }

        private static string GetCacheKey(dsUnknownAccount oUKAccount, bool bExpandPrimary, bool bShowSelf)
        {
            return oUKAccount.oSID.ToString().ToLower() + "|" + bExpandPrimary.ToString() + "|" + bShowSelf.ToString();
        }

        private Dictionary<SecurityIdentifier, dsUnknownAccount> ExpandDomainGroup(dsUnknownAccount oUKAccount, bool bExpandPrimary, bool bShowSelf)
        {
            string sKey = GetCacheKey(oUKAccount, bExpandPrimary, bShowSelf);
            if (!this.dicExpadGroups.ContainsKey(sKey))
            {
                dsGroup oADGroup = oUKAccount.ToGroup();
                // The handler is attached before GetMembers so that errors raised while reading
                // members reach this cache's events.
                oADGroup.evntNonCriticalErrorEvent += new dlgNonCriticalErrorEvent(oADGroup_evntNonCriticalErrorEvent);
                this.dicExpadGroups.Add(sKey, oADGroup.GetMembers(bExpandPrimary, true, false, bShowSelf));
            }

            return this.dicExpadGroups[sKey];
        }

        private void oADGroup_evntNonCriticalErrorEvent(Exception exp)
        {
            // Unsupported objects are reported as non-critical. Anything else is reported as a
            // critical error with a trust-relationship hint.
            if (exp is dsUnknownAccount.UnsupportedObjectFoundException)
            {
                if (this.evntNonCriticalErrorOccured != null)
                    this.evntNonCriticalErrorOccured(exp);
            }
            else
            {
                if (this.evntErrorOccured != null)
                {
                    string sError = string.Format("This could be caused by disabled trust relationships.\nDetails:\n{0}", CalnoRix.General.sxDebug.GetRecursiveException(exp));
                    this.evntErrorOccured(sError);
                }
            }
        }

        private Dictionary<SecurityIdentifier, dsUnknownAccount> ExpandLocalGroup(dsUnknownAccount oUKAccount, bool bExpandPrimary, bool bShowSelf)
        {
            string sKey = GetCacheKey(oUKAccount, bExpandPrimary, bShowSelf);
            if (!this.dicExpadGroups.ContainsKey(sKey))
            {
                DirectoryEntry oDE = new DirectoryEntry(oUKAccount.sIADSConnectionString);
                Dictionary<SecurityIdentifier, dsUnknownAccount> dicMembers = new Dictionary<SecurityIdentifier, dsUnknownAccount>();

                // The still-empty list is cached before the members are read. If nested local
                // groups lead back to this group, the check at the top returns the partial list
                // instead of recursing without end.
                this.dicExpadGroups.Add(sKey, dicMembers);

                IADsMembers oMembers = oDE.Invoke("Members", new object[0]) as IADsMembers;
                foreach (Object oMember in oMembers)
                {
                    // Each member is handled on its own, so one unreadable member raises an error
                    // event and the rest are still read.
                    try
                    {
                        IADs oIADS = oMember as IADs;
                        dsUnknownAccount oUKActiveMember = dsUnknownAccount.GetAccountByADsPathWinNT(oIADS.ADsPath);
                        SecurityIdentifier oSID = oUKActiveMember.oSID;
                        if (oUKActiveMember.bIsGroupOrAlias)
                        {
                            Dictionary<SecurityIdentifier, dsUnknownAccount> dicSubMembers;
                            if (oUKActiveMember.bIsDomainMember)
                                dicSubMembers = this.ExpandDomainGroup(oUKActiveMember, bExpandPrimary, bShowSelf);
                            else
                                dicSubMembers = this.ExpandLocalGroup(oUKActiveMember, bExpandPrimary, bShowSelf);

                            // Members of a nested group are merged in. The first entry seen for a
                            // SID is kept.
                            foreach (SecurityIdentifier sec_kvp in dicSubMembers.Keys)
                            {
                                if (!dicMembers.ContainsKey(sec_kvp))
                                    dicMembers.Add(sec_kvp, dicSubMembers[sec_kvp]);
                            }
                        }

                        // The member itself is added too, so a nested group appears alongside its
                        // own members.
                        if (!dicMembers.ContainsKey(oSID))
                            dicMembers.Add(oSID, oUKActiveMember);
                    }
                    catch (Exception ex)
                    {
                        if (this.evntErrorOccured != null)
                            this.evntErrorOccured("Could not retrieve membership for " + oUKAccount.sLogonName + ".\nDetails:\n" + CalnoRix.General.sxDebug.GetRecursiveException(ex, "Possible permission conflicts"));
                    }
                }
            }

            return this.dicExpadGroups[sKey];
        }

        private Dictionary<SecurityIdentifier, dsUnknownAccount> ExpandUser(string sKey)
        {
            // Add throws on an existing key; ExpandGroup only reaches this after its cache check.
            this.dicExpadGroups.Add(sKey, new Dictionary<SecurityIdentifier, dsUnknownAccount>());
            return this.dicExpadGroups[sKey];
        }
    }
}
