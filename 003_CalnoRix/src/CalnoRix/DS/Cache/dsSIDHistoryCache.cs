using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Security.Principal;

namespace CalnoRix.DS.Cache
{
    /// <summary>
    /// Accounts by a former SID: objects migrated from another domain keep their old SIDs in
    /// sIDHistory, and ACLs may still name them.
    /// </summary>
    public class dsSIDHistoryCache
    {
        private Dictionary<string, SecurityIdentifier> _dicCurrentSIDs = new Dictionary<string, SecurityIdentifier>();

        /// <summary>
        /// Reads sIDHistory of every object in every trusted domain; a domain that cannot be read
        /// is left out.
        /// </summary>
        public void InitCache()
        {
            _dicCurrentSIDs.Clear();
            dsDomain[] arrDomains;
            try
            {
                arrDomains = dsCache.Domains.arrDomains;
            }
            catch (Exception exp)
            {
                throw new Exception("The SID history cache could not list the domains.", exp);
            }
            foreach (dsDomain oDom in arrDomains)
            {
                try
                {
                    using (DirectorySearcher oSearcher = new DirectorySearcher(oDom.oDE, "(sIDHistory=*)", new string[] { "objectSid", "sIDHistory" }, SearchScope.Subtree))
                    {
                        oSearcher.PageSize = 1000;
                        using (SearchResultCollection oResults = oSearcher.FindAll())
                        {
                            foreach (SearchResult oResult in oResults)
                            {
                                if (oResult.Properties["objectSid"].Count == 0) continue;
                                SecurityIdentifier oCurrent = new SecurityIdentifier((byte[])oResult.Properties["objectSid"][0], 0);
                                foreach (object oOld in oResult.Properties["sIDHistory"])
                                    _dicCurrentSIDs[new SecurityIdentifier((byte[])oOld, 0).Value] = oCurrent;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The account that now holds the former SID; throws when no object has it in its history.
        /// </summary>
        public dsUnknownAccount GetAccount(SecurityIdentifier oSID, string sMachineName, string sMachineDomainName)
        {
            SecurityIdentifier oCurrent;
            if (!_dicCurrentSIDs.TryGetValue(oSID.Value, out oCurrent))
                throw new Exception("No account holds the SID '" + oSID.Value + "' in its SID history.");
            return dsCache.UnkownAccountsCache.GetAccount(oCurrent, sMachineName, sMachineDomainName);
        }
    }
}
