using System;
using System.DirectoryServices;

namespace CalnoRix.DS
{
    /// <summary>
    /// A user account of the directory.
    /// </summary>
    public class dsUser : dsAuthenticatableAccount
    {
        private string _sLogonName;

        public dsUser(DirectoryEntry oDE)
            : base(e_ADType.User, oDE)
        {
        }

        public dsUser(string sLDAPString)
            : base(e_ADType.User, sLDAPString)
        {
        }

        /// <summary>
        /// Finds the user by sAMAccountName in the domain (DNS or NetBIOS name).
        /// </summary>
        public dsUser(string sDomain, string sUserName)
            : base(e_ADType.User, new DirectoryEntry("LDAP://" + sDomain),
                   "(&(objectCategory=person)(objectClass=user)(sAMAccountName=" + dsHelper.EscapeFilterValue(sUserName) + "))",
                   SearchScope.Subtree)
        {
            _sLogonName = sDomain.Contains(".") ? sUserName + "@" + sDomain : sDomain + "\\" + sUserName;
        }

        protected override string _sAccountControlPropertyString
        {
            get { return "userAccountControl"; }
        }

        /// <summary>
        /// Binds to the user's own entry with its name and sPassword; throws when the directory
        /// refuses them.
        /// </summary>
        public void ValidatePassword(string sPassword)
        {
            string sLogon = _sLogonName;
            if (string.IsNullOrEmpty(sLogon))
            {
                sLogon = Convert.ToString(GetADProp("userPrincipalName"));
                if (string.IsNullOrEmpty(sLogon)) sLogon = sSAMAccountName;
            }
            try
            {
                using (DirectoryEntry oEntry = new DirectoryEntry(oDE.Path, sLogon, sPassword, AuthenticationTypes.Secure))
                {
                    oEntry.RefreshCache();
                }
            }
            catch (Exception exp)
            {
                throw new Exception("The password of '" + sLogon + "' could not be validated.", exp);
            }
        }
    }
}
