using System;
using System.DirectoryServices;
using System.Security.Principal;
using CalnoRix.API;
using CalnoRix.DS.Cache;

namespace CalnoRix.DS
{
    /// <summary>
    /// An account known by its SID: name, authority and type come from the account lookup on the
    /// computer that holds the resource (advapi32 LookupAccountSid), or from the directory entry
    /// it was read from. Domain accounts are bound over LDAP, local ones over WinNT.
    /// </summary>
    public class dsUnknownAccount
    {
        /// <summary>
        /// A directory object that is no account (it has no SID), met while reading members.
        /// </summary>
        public class UnsupportedObjectFoundException : Exception
        {
            public UnsupportedObjectFoundException(string sMessage) : base(sMessage) { }
        }

        #region Members
        private SecurityIdentifier _oSID;
        private string _sAccountName;
        private string _sAuthority;
        private string _sMachineName;
        private apiSid2Name2Sid.e_ACCOUNT_TYPE _eAccountType;
        private bool _bIsDomainMember;
        private DirectoryEntry _oDE;
        private dsDomain _oDom;
        private string _sFullUserName;
        #endregion

        #region Constructors
        /// <summary>
        /// The account the entry stands for (LDAP or WinNT entry with objectSid).
        /// </summary>
        public dsUnknownAccount(DirectoryEntry oDE)
        {
            object oSidValue = oDE.Properties["objectSid"].Value;
            if (!(oSidValue is byte[]))
                throw new UnsupportedObjectFoundException("The object '" + oDE.Path + "' has no SID.");
            _oDE = oDE;
            _oSID = new SecurityIdentifier((byte[])oSidValue, 0);
            Resolve(null);
        }

        /// <summary>
        /// Looks the SID up on sMachineName (null: this computer).
        /// </summary>
        internal dsUnknownAccount(SecurityIdentifier oSID, string sMachineName)
        {
            _oSID = oSID;
            Resolve(sMachineName);
        }
        #endregion

        #region Properties
        public SecurityIdentifier oSID { get { return _oSID; } }

        public string sAccountName { get { return _sAccountName; } }

        /// <summary>
        /// AUTHORITY\name.
        /// </summary>
        public string sLogonName
        {
            get { return string.IsNullOrEmpty(_sAuthority) ? _sAccountName : _sAuthority + "\\" + _sAccountName; }
        }

        public apiSid2Name2Sid.e_ACCOUNT_TYPE eAccountType { get { return _eAccountType; } }

        public bool bIsGroupOrAlias
        {
            get
            {
                return _eAccountType == apiSid2Name2Sid.e_ACCOUNT_TYPE.SidTypeGroup ||
                       _eAccountType == apiSid2Name2Sid.e_ACCOUNT_TYPE.SidTypeAlias;
            }
        }

        /// <summary>
        /// Accounts of the BUILTIN domain (S-1-5-32-...).
        /// </summary>
        public bool bIsBuiltIn
        {
            get { return _oSID.Value.StartsWith("S-1-5-32-", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// True for accounts of a domain, false for local, builtin and well-known ones.
        /// </summary>
        public bool bIsDomainMember { get { return _bIsDomainMember; } }

        public dsDomain oDom
        {
            get
            {
                if (_oDom == null && _bIsDomainMember)
                    _oDom = dsCache.Domains.GetDomain(_sAuthority);
                return _oDom;
            }
        }

        /// <summary>
        /// WinNT path of the account on its computer (domain accounts: on their domain).
        /// </summary>
        public string sIADSConnectionString
        {
            get
            {
                string sHolder = _bIsDomainMember ? _sAuthority : (string.IsNullOrEmpty(_sMachineName) ? Environment.MachineName : _sMachineName);
                return "WinNT://" + sHolder + "/" + _sAccountName;
            }
        }

        /// <summary>
        /// Domain accounts are bound by SID over LDAP on their domain, others over WinNT.
        /// </summary>
        public DirectoryEntry oDE
        {
            get
            {
                if (_oDE == null)
                {
                    if (_bIsDomainMember)
                        _oDE = new DirectoryEntry("LDAP://" + _sAuthority + "/<SID=" + _oSID.Value + ">");
                    else
                        _oDE = new DirectoryEntry(sIADSConnectionString);
                }
                return _oDE;
            }
        }

        /// <summary>
        /// The user's display name (LDAP displayName, WinNT FullName); empty when it has none.
        /// </summary>
        public string sFullUserName
        {
            get
            {
                if (_sFullUserName == null)
                {
                    try
                    {
                        string sAttribute = oDE.Path.StartsWith("WinNT:", StringComparison.OrdinalIgnoreCase) ? "FullName" : "displayName";
                        _sFullUserName = Convert.ToString(oDE.Properties[sAttribute].Value);
                    }
                    catch
                    {
                        _sFullUserName = string.Empty;
                    }
                }
                return _sFullUserName;
            }
        }
        #endregion

        #region Methods
        private void Resolve(string sMachineName)
        {
            _sMachineName = sMachineName;
            try
            {
                apiSid2Name2Sid.s_AccountInfo oInfo = apiSid2Name2Sid.GetName(sMachineName, _oSID);
                _sAccountName = oInfo.sAccountName;
                _sAuthority = oInfo.sAuthority;
                _eAccountType = oInfo.eAccountType;
            }
            catch (Exception ex)
            {
                if (!(ex is DllNotFoundException || ex is EntryPointNotFoundException))
                    throw new Exception("The SID '" + _oSID.Value + "' could not be resolved" +
                                        (string.IsNullOrEmpty(sMachineName) ? "." : " on '" + sMachineName + "'."), ex);
                // No advapi32 (not Windows): the entry read names the account, else the runtime
                // names the well-known SIDs.
                if (_oDE != null && _oDE.Path.StartsWith("LDAP:", StringComparison.OrdinalIgnoreCase))
                {
                    _sAccountName = Convert.ToString(_oDE.Properties["sAMAccountName"].Value);
                    _sAuthority = dsHelper.ParseDN(Convert.ToString(_oDE.Properties["distinguishedName"].Value)).Split('/')[0];
                    _eAccountType = dsHelper.GetADType(_oDE) == e_ADType.Group ? apiSid2Name2Sid.e_ACCOUNT_TYPE.SidTypeGroup : apiSid2Name2Sid.e_ACCOUNT_TYPE.SidTypeUser;
                }
                else
                {
                    string sName = _oSID.Translate(typeof(NTAccount)).Value;
                    int iSep = sName.IndexOf('\\');
                    _sAuthority = iSep < 0 ? string.Empty : sName.Substring(0, iSep);
                    _sAccountName = sName.Substring(iSep + 1);
                    _eAccountType = bIsBuiltIn ? apiSid2Name2Sid.e_ACCOUNT_TYPE.SidTypeAlias : apiSid2Name2Sid.e_ACCOUNT_TYPE.SidTypeWellKnownGroup;
                }
            }
            // Local accounts are held by the computer itself; builtin and well-known SIDs have no
            // account domain.
            _bIsDomainMember = _oSID.AccountDomainSid != null && !string.IsNullOrEmpty(_sAuthority) &&
                               !string.Equals(_sAuthority, string.IsNullOrEmpty(sMachineName) ? Environment.MachineName : sMachineName, StringComparison.OrdinalIgnoreCase);
        }

        public dsGroup ToGroup()
        {
            if (!bIsGroupOrAlias)
                throw new Exception("The account '" + sLogonName + "' is no group.");
            return new dsGroup(this);
        }

        /// <summary>
        /// The account of a WinNT path ("WinNT://DOMAIN/computer/name" or "WinNT://holder/name").
        /// </summary>
        public static dsUnknownAccount GetAccountByADsPathWinNT(string sADsPath)
        {
            using (DirectoryEntry oEntry = new DirectoryEntry(sADsPath))
            {
                object oSidValue = oEntry.Properties["objectSid"].Value;
                if (!(oSidValue is byte[]))
                    throw new UnsupportedObjectFoundException("The object '" + sADsPath + "' has no SID.");
                string[] arrParts = sADsPath.Substring(sADsPath.IndexOf("//", StringComparison.Ordinal) + 2).Split('/');
                string sMachine = arrParts.Length > 2 ? arrParts[arrParts.Length - 2] : null;
                return dsCache.UnkownAccountsCache.GetAccount(new SecurityIdentifier((byte[])oSidValue, 0), sMachine, null);
            }
        }

        public override string ToString()
        {
            return sLogonName;
        }
        #endregion
    }
}
