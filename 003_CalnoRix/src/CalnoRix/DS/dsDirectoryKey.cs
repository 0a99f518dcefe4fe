/*
 * Treats directory organizational units as keys, and child entries of schema class dssettingsvalue
 * as values. A key wraps a DirectoryEntry in _oDE together with its domain in _oDom, and every key
 * returned by OpenSubKey, GetSubKeys, Parent or CreateKey carries the same domain. Sub-key names
 * use backslashes: BuildLDAPStringForSubKey turns them into nested OU components, and Path turns a
 * distinguished name back into that form. Values are found by cn and wrapped in dsDirectoryValue.
 */
using System;
using System.Collections.Generic;
using CalnoRix.DS.Cache;

namespace CalnoRix.DS
{
    public class dsDirectoryKey : dsDirectoryItem
    {
        protected dsDomain _oDom;

        protected dsDirectoryKey()
        {
        }

        protected dsDirectoryKey(dsDomain oDom)
        {
            this.InitKey(oDom);
        }

        protected dsDirectoryKey(System.DirectoryServices.DirectoryEntry oDE, dsDomain oDom)
        {
            this.InitKey(oDE, oDom);
        }

        /// <summary>
        /// Takes the default domain from dsCache and binds this key to the domain's own entry.
        /// </summary>
        protected void InitKey()
        {
            this._oDom = dsCache.Domains.GetDomain();
            this._oDE = _oDom.oDE;
        }

        protected void InitKey(System.DirectoryServices.DirectoryEntry oDE, dsDomain oDom)
        {
            this._oDE = oDE;
            this._oDom = oDom;
        }

        protected void InitKey(dsDomain oDom)
        {
            this._oDom = oDom;
            this._oDE = this._oDom.oDE;
        }

        /// <summary>
        /// Builds the sub-key's path and binds a new entry to it without checking that the OU
        /// exists. Constructing a DirectoryEntry does not contact the directory, so a missing key
        /// only surfaces on first use.
        /// </summary>
        public dsDirectoryKey OpenSubKey(string sName)
        {
            string sLDAPPath = string.Empty;

            try
            {
                sLDAPPath = this.BuildLDAPStringForSubKey(sName);

                return new dsDirectoryKey(new System.DirectoryServices.DirectoryEntry(sLDAPPath), this._oDom);
            }
            catch (Exception e)
            {
                throw new Exception("OpenSubKey() faild for key-name: " + sLDAPPath + ".", e);
            }
        }

        /// <summary>
        /// Returns new keys wrapping the OU children. The caller owns their entries, and
        /// GetSubKeysCount disposes them after counting.
        /// </summary>
        public List<dsDirectoryKey> GetSubKeys()
        {
            List<dsDirectoryKey> colSubKeys = new List<dsDirectoryKey>();

            foreach (System.DirectoryServices.DirectoryEntry child in this._oDE.Children)
            {
                if(child.SchemaClassName.ToLower() == "organizationalunit")
                {
                    colSubKeys.Add(new dsDirectoryKey(child, this._oDom));
                }
            }

            return colSubKeys;
        }

        public int GetSubKeysCount()
        {
            List<dsDirectoryKey> subKeys = this.GetSubKeys();
            int res = subKeys.Count;
            foreach (dsDirectoryKey gottaPutThis in subKeys)
                gottaPutThis.oDE.Dispose();
            return res;
        }

        public dsDirectoryKey Parent
        {
            get
            {
                dsDirectoryKey oDirectoryKey = new dsDirectoryKey(this._oDE.Parent, this._oDom);
                return oDirectoryKey;
            }
        }

        public override string Path
        {
            get
            {
                string sPath = string.Empty;

                try
                {
                    sPath = string.Empty;
                    String sTMPPath = "LDAP://";

                    sTMPPath += this._oDE.Properties["distinguishedName"].Value.ToString().ToLower();

                    sTMPPath = sTMPPath.Replace("dc=", ".");

                    string[] pathSplitt = sTMPPath.Split(',');

                    int index = pathSplitt.GetUpperBound(0);

                    bool bReachedBase = false;

                    for (int i = index; i >= 0; i--)
                    {
                        if (bReachedBase && !string.IsNullOrEmpty(pathSplitt[i]))
                        {
                            sPath += pathSplitt[i].Substring(pathSplitt[i].IndexOf('=') + 1) + "\\";
                        }

                        if (pathSplitt[i].ToLower().Contains("software"))
                        {
                            bReachedBase = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    throw new Exception("Cannot get fullname for key with name: " + this.Name + ".", e);
                }

                return sPath;
            }
        }

        /// <summary>
        /// For A\B the elements are walked from the end, giving OU=B,OU=A, followed by this key's
        /// distinguished name, all after the domain's LDAP string.
        /// </summary>
        private string BuildLDAPStringForSubKey(string mySubKey)
        {
            string subKeyPath = mySubKey;
            string[] pathElements = subKeyPath.Split('\\');
            string sResultPath = string.Empty;
            int i = pathElements.GetUpperBound(0);
            for(; i >= 0; i--)
            {
                sResultPath += "OU=" + pathElements[i] + ",";
            }
            sResultPath += this._oDE.Properties["distinguishedName"].Value.ToString();
            sResultPath = this._oDom.sDomainLDAPString + sResultPath;

            return sResultPath;
        }

        public dsDirectoryKey CreateKey(string sName)
        {
            // Walks from a fresh entry bound to this key's path, so this key's own _oDE is never
            // replaced. Each segment is opened when KeyExists finds it and created as an OU
            // otherwise, and the deepest key is returned.
            dsDirectoryKey sRes = new dsDirectoryKey(new System.DirectoryServices.DirectoryEntry(this._oDE.Path), this._oDom);

            try
            {
                string[] splittedNames = sName.Split('\\');

                foreach(string key in splittedNames)
                {
                    // For A\B with only A present, A is opened through OpenSubKey, then B is added
                    // and committed under it.
                    if(sRes.KeyExists(key))
                    {
                        sRes = sRes.OpenSubKey(key);
                    }
                    else
                    {

                        System.DirectoryServices.DirectoryEntry newEntry = sRes._oDE.Children.Add("OU=" + key, "organizationalUnit");
                        newEntry.CommitChanges();
                        sRes = new dsDirectoryKey(newEntry, this._oDom);
                    }
                }
            }
            catch (Exception e)
            {
                CalnoRix.API.apiHelperFunctions.OutputDebugString(string.Format("[<!!!>]{0}:({1}):{0}", e.GetType().Name, e.Message));
                throw new Exception("CreateKey() failed for key with name: " + sName + ".", e);
            }

            return sRes;
        }

        /// <summary>
        /// Every exception is swallowed, including the one raised for a non-OU match. So the result
        /// is true only for a child OU that Find returns, and false in all other cases.
        /// </summary>
        public bool KeyExists(string sName)
        {
            try
            {
                System.DirectoryServices.DirectoryEntry fEntry = this._oDE.Children.Find("OU=" + sName);

                if (fEntry == null)
                {
                    return false;
                }
                if (fEntry.SchemaClassName.ToLower() == "organizationalunit")
                {
                    return true;
                }
                throw new Exception("You try to find a key in a value (!!??)");
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Returns false when no cn matches. A match whose adspath lacks cn=name raises, and every
        /// failure is rethrown wrapped with the value's name.
        /// </summary>
        public bool ValueExists(string sName)
        {
            try
            {
                // The search covers direct children only.
                using (System.DirectoryServices.DirectorySearcher directorySearcher = new System.DirectoryServices.DirectorySearcher(this._oDE, "(cn=" + sName + ")", new string[] { "cn" }, System.DirectoryServices.SearchScope.OneLevel))
                {
                    System.DirectoryServices.SearchResult res = directorySearcher.FindOne();

                    if (res != null)
                    {
                        if (res.Properties["adspath"][0].ToString().ToLower().Contains(("cn=" + sName).ToLower()))
                        {
                            return true;
                        }
                        throw new Exception("Unknow directoryServices Exception !2");
                    }
                }

                return false;
            }
            catch (Exception e)
            {

                throw new Exception("ValueExists() failed for Value with name: " + sName + ".", e);
            }
        }

        /// <summary>
        /// Checks with ValueExists before Find. A missing value raises, and that error is also
        /// caught and wrapped, so every failure arrives as a DirectoryServicesCOMException naming
        /// the value.
        /// </summary>
        public dsDirectoryValue GetValue(string sName)
        {
            try
            {
                if (this.ValueExists(sName))
                {
                    return new dsDirectoryValue(this, this._oDE.Children.Find("CN=" + sName));
                }
                else
                {
                    throw new System.DirectoryServices.DirectoryServicesCOMException("There is no value with the name: " + sName + ".");
                }
            }
            catch (Exception e)
            {
                throw new System.DirectoryServices.DirectoryServicesCOMException("GetValue() failed for Value with name: " + sName + ".", e);
            }
        }

        /// <summary>
        /// Creation is delegated to dsDirectoryValue.CreateValue with this key as the owner.
        /// </summary>
        public dsDirectoryValue CreateValue(string sName, dsDirectoryValue.e_DirectoryValueType eType, object oData)
        {
            dsDirectoryValue hallo1 = dsDirectoryValue.CreateValue(this, sName, eType, oData);

            return hallo1;
        }

        public dsDirectoryValue CreateValue(string sName, dsDirectoryValue.e_DirectoryValueType eType)
        {
            dsDirectoryValue hallo1 = dsDirectoryValue.CreateValue(this, sName, eType);

            return hallo1;
        }

        /// <summary>
        /// Each child's Name, such as CN=Color, is trimmed to Color and resolved again through
        /// GetValue, so every value costs a search and a Find. The enumerated child is disposed,
        /// while the returned value holds its own entry.
        /// </summary>
        public Dictionary<string, dsDirectoryValue> GetValues()
        {
            Dictionary<string, dsDirectoryValue> colValues = new Dictionary<string, dsDirectoryValue>();

            foreach (System.DirectoryServices.DirectoryEntry legalValue in this._oDE.Children)
            {
                if (legalValue.SchemaClassName.ToLower() == "dssettingsvalue")
                {
                    String sName = legalValue.Name;

                    if (sName.ToLower().Contains("cn="))
                    {
                        sName = sName.Substring(3);
                    }

                    colValues.Add(sName, this.GetValue(sName));
                }

                legalValue.Dispose();
            }

            return colValues;
        }
    }
}
