using System.Collections.Generic;
using System.Security.Principal;

namespace CalnoRix.DS.Cache
{
    /// <summary>
    /// Accounts by SID: each SID is looked up once and the same instance is returned from then on.
    /// </summary>
    public class dsUnkownAccountsCache
    {
        private Dictionary<string, dsUnknownAccount> _dicAccounts = new Dictionary<string, dsUnknownAccount>();

        internal dsUnkownAccountsCache()
        {
        }

        public dsUnknownAccount GetAccount(SecurityIdentifier oSID)
        {
            return GetAccount(oSID, null, null);
        }

        /// <summary>
        /// A SID not cached yet is looked up on sMachineName (the computer holding the resource,
        /// null: this one). A SID that cannot be resolved throws and is not cached.
        /// </summary>
        public dsUnknownAccount GetAccount(SecurityIdentifier oSID, string sMachineName, string sMachineDomainName)
        {
            dsUnknownAccount oAccount;
            lock (_dicAccounts)
            {
                if (_dicAccounts.TryGetValue(oSID.Value, out oAccount))
                    return oAccount;
            }
            oAccount = new dsUnknownAccount(oSID, sMachineName);
            lock (_dicAccounts)
            {
                dsUnknownAccount oCached;
                if (_dicAccounts.TryGetValue(oSID.Value, out oCached))
                    return oCached;
                _dicAccounts.Add(oSID.Value, oAccount);
            }
            return oAccount;
        }
    }
}
