/*
 * Wraps an Active Directory organizational unit, held in the inherited oDE entry, and creates
 * users, sub-OUs and groups beneath it. It also lists the users, computers and direct child OUs
 * under it through DirectorySearcher queries. Most operations rethrow failures as a new Exception
 * that names the operation and the OU, while CreateOUTree instead reports failure through its out
 * string. Each search disposes its searcher and result collection in a finally block, so neither
 * is left open when a conversion step throws. Static helpers turn distinguished names into an OU
 * path or an LDAP path.
 */
using System;
using System.Collections.Generic;

using System.DirectoryServices;
using System.Text.RegularExpressions;

namespace CalnoRix.DS
{
    public class dsOU : dsBaseObject
    {                
        public dsOU(dsDomain oDomain, string sDistinguishedName) : base(e_ADType.OU,sDistinguishedName, oDomain)
        {            
        }

        public dsOU(string sLDAPString) : base(e_ADType.OU, sLDAPString)
        {}

        public dsOU(DirectoryEntry oDE) : base(e_ADType.OU,oDE)
        {}
       #region Methods

        #region User Functions
        /// <summary>
        /// Works in three stages: create and commit the object, set the password, then optionally
        /// enable the account. Each stage wraps its own failure, and the outer catch wraps that
        /// again with the call's arguments.
        /// </summary>
        public dsUser CreateUser(string sSAMAccountName, string cn, string sPassword, bool bEnableAccount)
        {
            try
            {
                dsUser oCalnorixUser;

                try
                {
                    // Children.Add only builds the entry in memory, and nothing reaches the
                    // directory until CommitChanges.
                    DirectoryEntry oUser = oDE.Children.Add("CN=" + cn, "user");

                    //Create a user.            
                    //Set properties and commit changes
                    oUser.Properties["sAMAccountName"].Add(sSAMAccountName);
                    // The UPN suffix is the domain FQDN taken from this OU's path, so the name
                    // "jdoe" in an OU of DC=corp,DC=example becomes jdoe@ followed by that FQDN.
                    oUser.Properties["userPrincipalName"].Add(sSAMAccountName + "@" + dsDomain.GetDomainFQDNFromPath(oDE.Path));
                    // The object must exist in the directory before the ADSI SetPassword call
                    // below can act on it, so this commit has to come first.
                    oUser.CommitChanges();

                    oCalnorixUser = new dsUser(oUser);
                }
                catch (Exception ex)
                {
                    throw new Exception("Error while creating user object.", ex);
                }

                try
                {
                    //Set password
                    oCalnorixUser.oDE.Invoke("SetPassword", new object[] { sPassword }); 
                }
                catch (Exception ex)
                {
                    throw new Exception("Error while setting password.", ex);
                }

                //Enable account
                try
                {
                    // 512 is the normal-account flag with the disable bit clear. When
                    // bEnableAccount is false, userAccountControl keeps whatever value the
                    // directory gave the new object.
                    if (bEnableAccount)
                    {
                        //control constant at http://msdn.microsoft.com/en-us/library/Aa772300(VS.85).aspx
                        oCalnorixUser.oDE.Properties["userAccountControl"].Value = 512;
                        oCalnorixUser.oDE.CommitChanges();
                    }
                    return oCalnorixUser;
                }
                catch (Exception ex)
                {
                   throw new Exception("Error while enabling user account.", ex);
                }
            }
            catch (Exception ex)
            {
                // The password is logged only as asterisks of the same length, so "abc" shows as
                // "***".
                throw new Exception("Error while create user:" + Environment.NewLine + "  sSAMAccountName: " + sSAMAccountName + Environment.NewLine + "  cn: " + cn + Environment.NewLine + "  password: " + new string('*',  sPassword.Length) + Environment.NewLine + "  bEnableAccount: " + bEnableAccount.ToString(), ex);
            }
        }
        #endregion Users
        
        #region OU and Groups Functions
        public dsOU CreateOU(string sName)
        {     
            try
            {
                    // The new child gets the RDN OU=<sName> and the class organizationalUnit.
                    return new dsOU(oDE.Children.Add("OU=" + sName, "organizationalUnit"));
            }
            catch (Exception ex)
            {
                throw new Exception("Error while creating new OU: '" + sName + "'. OU DN: '" + ToString() + "'", ex);
            }
        }

        /// <summary>
        /// Only sAMAccountName is set and groupType is left alone, so the group gets the
        /// directory's default type, which is a global security group.
        /// </summary>
        public dsGroup CreateGlobalSecurityGroup(string sName)
        {
            DirectoryEntry oDEGroup = null;

            try
            {
                oDEGroup = oDE.Children.Add("CN=" + sName, "group");
                oDEGroup.Properties["sAMAccountName"].Add(sName);
                oDEGroup.CommitChanges();

                 return new dsGroup(oDEGroup);
            }
            catch (Exception ex)
            {
                throw new Exception("Error while creating new global security group: '" + sName + "'. OU DN: '" + ToString() + "'", ex);
            }
        }
        #endregion OU and Group Functions
        #endregion Methods
        #region Accessor Functions
        #region Sub Objects
        /// <summary>
        /// Returns every object matching objectClass=user within the given scope, and in Active
        /// Directory that filter also matches computer accounts. Each result becomes a dsUser built
        /// from its ADsPath.
        /// </summary>
        public dsUser[] EnumUsers(System.DirectoryServices.SearchScope oSearchScope)
        {
            DirectorySearcher oDS = null;
            SearchResultCollection oSRC = null;

            dsUser[] arrUsers = null;

            try
            {
                // Reloads the entry's property cache before the search is based on it.
                oDE.RefreshCache();
                
                oDS = new DirectorySearcher(this.oDE, "(objectClass=user)", new string[] { "sAMAccountName" }, oSearchScope);
                // Setting a page size turns on paged searching, so results are not cut off at the
                // server's per-query size limit.
                oDS.PageSize = 100;
                
                oSRC = oDS.FindAll();

                // With no match the result is an empty array, never null.
                if (oSRC.Count == 0)
                    return new dsUser[0];

                // Resizing a null array allocates a fresh array with exactly Count slots.
                Array.Resize<dsUser>(ref arrUsers, oSRC.Count);
                
                //convert everything into usable objects
                int i = 0;
                foreach (SearchResult oSR in oSRC)
                {
                    arrUsers[i] = new dsUser(oSR.Path);
                    i++;
                }

                return arrUsers;

            }
            catch (Exception ex)
            {
                throw new Exception("Error while enumerating users in OU: '" + ToString() + "'", ex);
            }
            finally
            {
                if (oDS != null)
                    oDS.Dispose();

                if (oSRC != null)
                    oSRC.Dispose();
            }


        }

        /// <summary>
        /// Runs the unfiltered search first, then keeps only the users for which IsInOUList returns
        /// false. A null or empty exclusion list returns the full array unchanged.
        /// </summary>
        public dsUser[] EnumUsers(System.DirectoryServices.SearchScope oSearchScope, List<string> lstExcludeOUs)
        {
            //Remove lstExcludeOU-Users
            dsUser[] arrUsers = EnumUsers(oSearchScope);
            if (lstExcludeOUs == null || lstExcludeOUs.Count == 0)
            {
                return arrUsers;
            }

            List<dsUser> tmpUsers = new List<dsUser>();
            foreach (dsUser oUser in arrUsers)
            {
                if (!IsInOUList(oUser, lstExcludeOUs))
                {
                    tmpUsers.Add(oUser);
                }
            }
            return tmpUsers.ToArray();
        }
        #endregion Sub Objects (Users, Groups, OUs)

        
        /// <summary>
        /// Makes sure every OU level of sDN exists under the domain, creating missing ones from the
        /// top down, and returns the deepest OU. On any failure it returns null and puts the
        /// message in sError.
        /// </summary>
        public static dsOU CreateOUTree(dsDomain oDom, string sDN, out string sError)
        {
            sError = null;
            DirectoryEntry oDEAdmRoot = null;
            try
            {

                // Cuts off the domain's DN by length only, which assumes sDN ends with it. If sDN
                // is shorter, Substring throws and the catch reports it through sError.
                sDN = sDN.Substring(0, sDN.Length - oDom.sDistinguishedName.Length);
                // OU= markers become NUL separators so names can be split. CN= is dropped, so a CN
                // component is treated as a unit name. Markers match in any case and names keep
                // theirs, and the commas between the pieces are dropped.
                sDN = Regex.Replace(Regex.Replace(sDN, ",?ou=", '\0'.ToString(), RegexOptions.IgnoreCase), "cn=", "", RegexOptions.IgnoreCase).TrimEnd(',');
                // Example: "OU=A,OU=B,DC=x,DC=y" in domain "DC=x,DC=y" leaves "OU=A,OU=B,", which
                // becomes "\0A\0B" and splits into ["A","B"].
                string[] arrOUs = sDN.Split(new char[]{'\0'},StringSplitOptions.RemoveEmptyEntries);
                
                oDEAdmRoot = new DirectoryEntry(oDom.oDE.Path);
                DirectoryEntry oDEChild = null;
                // A DN lists the innermost unit first, so the loop runs backwards. With ["A","B"],
                // B is handled directly under the domain and A under B.
                for (int i = arrOUs.GetUpperBound(0); i >= 0; i--)
                {
                    // Each child DN is built from the current parent's distinguishedName, so every
                    // level nests under the one handled just before it.
                    string sSubDN = "OU=" + arrOUs[i] + "," + oDEAdmRoot.Properties["distinguishedName"].Value.ToString();

                    if (!oDom.Exists(sSubDN))
                    {
                        oDEChild = oDEAdmRoot.Children.Add("OU=" + arrOUs[i], "organizationalUnit");
                        oDEChild.CommitChanges();
                        // The previous parent is disposed and the walk moves one level down, so
                        // only the current entry stays open.
                        oDEAdmRoot.Dispose();
                        oDEAdmRoot = oDEChild;
                    }
                    else
                    {
                        oDEChild = new DirectoryEntry(oDom.sDomainLDAPPrefix + sSubDN);
                        oDEAdmRoot.Dispose();
                        oDEAdmRoot = oDEChild;
                    }
                }

                // When no OU names were parsed, the walk never left the domain root, and this
                // throw is turned into sError by the catch below.
                if (oDEAdmRoot.Path == oDom.oDE.Path)
                {
                    oDEAdmRoot.Dispose();
                    throw new ArgumentException("DN points to the domain root!");
                }

                return new dsOU(oDEAdmRoot);

            }
            catch (Exception ex)
            {
                sError = "Error while creating OU structure: " + ex.Message;
                return null;
            }
        }

        public dsOU[] arrChildContainers
        {
            get
            {
                DirectorySearcher oDS = null;
                SearchResultCollection oSRC = null;

                try
                {
                    // OneLevel limits the result to direct child OUs, not deeper descendants.
                    oDS = new DirectorySearcher(this.oDE, "(objectClass=organizationalUnit)", new string[] { "distinguishedName" }, System.DirectoryServices.SearchScope.OneLevel);
                    
                    oSRC = oDS.FindAll();

                    dsOU[] arrRes = new dsOU[oSRC.Count]; 

                    //convert everything into usable objects
                    int i = 0;
                    foreach (SearchResult oSR in oSRC)
                    {
                        arrRes[i] = new dsOU(oSR.Path);
                        i++;
                    }

                    return arrRes;

                }
                catch (Exception ex)
                {
                    // Only the inner message text is kept; the original exception is not attached.
                    throw new Exception("Error while enumerating child OUs in OU." + Environment.NewLine + ex.Message);
                }
                finally
                {
                    if (oDS != null)
                        oDS.Dispose();

                    if (oSRC != null)
                        oSRC.Dispose();
                }
            }
        }

        /// <summary>
        /// Unlike EnumUsers, each dsComputer is built from the result's DirectoryEntry rather than
        /// its path string.
        /// </summary>
        public dsComputer[] GetMachineAccounts(System.DirectoryServices.SearchScope oSearchScope)
        {
            DirectorySearcher oDS = null;
            SearchResultCollection oSRC = null;

            try
            {

                oDS = new DirectorySearcher(this.oDE, "(objectClass=computer)", new string[] { "sAMAccountName" }, oSearchScope);
                oSRC = oDS.FindAll();

                dsComputer[] arrRes = new dsComputer[oSRC.Count]; 

                //convert everything into usable objects
                int i = 0;
                foreach (SearchResult oSR in oSRC)
                {
                    arrRes[i] = new dsComputer(oSR.GetDirectoryEntry());
                    i++;
                }

                return arrRes;

            }
            catch (Exception ex)
            {
                throw new Exception("Error while enumerating computer accounts in OU." + Environment.NewLine + ex.Message);
            }
            finally
            {
                if (oDS != null)
                    oDS.Dispose();

                if (oSRC != null)
                    oSRC.Dispose();
            }
        }

        /// <summary>
        /// Same query as GetMachineAccounts, but the results come back in a List instead of an
        /// array.
        /// </summary>
        public List<dsComputer> GetMachineAccountsList(System.DirectoryServices.SearchScope oSearchScope)
        {
            DirectorySearcher oDS = null;
            SearchResultCollection oSRC = null;

            try
            {

                oDS = new DirectorySearcher(this.oDE, "(objectClass=computer)", new string[] { "sAMAccountName" }, oSearchScope);
                oSRC = oDS.FindAll();

                List<dsComputer> oComps = new List<dsComputer>();

                //convert everything into usable objects
                foreach (SearchResult oSR in oSRC)
                {
                    oComps.Add(new dsComputer(oSR.GetDirectoryEntry()));
                }

                return oComps;

            }
            catch (Exception ex)
            {
                throw new Exception("Error while enumerating computer accounts in OU." + Environment.NewLine + ex.Message);
            }
            finally
            {
                if (oDS != null)
                    oDS.Dispose();

                if (oSRC != null)
                    oSRC.Dispose();
            }
        }
        #endregion Accessors
        #region Static functions
        /// <summary>
        /// Returns the DN from the first OU= that follows a comma: "CN=john,OU=Sales,DC=x" gives
        /// "OU=Sales,DC=x". A DN with no such OU throws.
        /// </summary>
        public static string GetOUPathFromDistinguishedName(string sDN)
        {
            try
            {
                // Searching for ",OU=" with the comma skips an OU that is the DN's own first RDN.
                // The case-insensitive match also finds ",ou=", and the +1 below drops the comma.
                int iPos = sDN.IndexOf(",OU=", StringComparison.OrdinalIgnoreCase);
                if (iPos < 0)
                    throw new Exception("The DN holds no OU.");

                return sDN.Substring(iPos + 1);
            }
            catch (Exception ex)
            {
                throw new Exception("Error while generation OU-Path from Distinguished Name '" + sDN + "'.", ex);
            }
        }
        public static string GetLDAPPathFromDN(string sDN)
        {
            int iPos = sDN.ToLower().IndexOf("dc=");
            if (iPos < 0)
            {
                return null;
            }

            string sLDAP = sDN.Substring(iPos + 3);
            sLDAP = sLDAP.ToLower().Replace(",dc=", ".");
            return "LDAP://" + sLDAP + "/" + sDN;
        }
        #endregion Static functions

        #region Properties
        /// <summary>
        /// Reading Guid forces a bind to the entry. A null entry or one specific extended error
        /// code yields false, and any other error is rethrown wrapped.
        /// </summary>
        public bool bExists
        {
            //try to access the GUID of the OU            
            get
            {
                try
                {
                    if (_oDE == null)
                        return false;

                    Guid _ = _oDE.Guid;
                    return true;
                }
                catch (DirectoryServicesCOMException ex)
                {
                    if (ex.ExtendedError == 8333)
                        return false;

                    throw new Exception("Directory Object might exist, but an error during read access has occured!", ex);
                }
                catch (Exception ex)
                {
                    throw new Exception("Check for parent OU was not successful.", ex);
                }
            }
        }
        #endregion Properties
    }
}
