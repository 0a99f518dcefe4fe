#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.DirectoryServices;
using System.IO;
using CalnoRix.Collections;
using CalnoRix.General;

#endregion

namespace CalnoRix.DS
{
   
    public class dsBaseObject : sxBindableObject
    {
        #region Events
        /// <summary>
        /// A non critical error occurred, that the program continues without.
        /// Try to catch those exceptions into <see cref="evntNonCriticalErrorEvent"/>,
        /// to debug, skip, or take some other action.
        /// </summary>
        public event dlgNonCriticalErrorEvent evntNonCriticalErrorEvent;
        #endregion


        #region Members

        /// <summary>
        /// The account type.
        /// </summary>
        protected e_ADType _eAccountType;

        /// <summary>
        /// The object instance.
        /// Allocated by each sub class according to its definition.
        /// The inner obect may be the root or any other branch.
        /// </summary>
        protected DirectoryEntry _oDE;

        /// <summary>
        /// Cache for the object name.
        /// </summary>
        private string msName;

        /// <summary>
        /// Cache for the distinguishedname.
        /// </summary>
        private string msDistinguishedName;

        /// <summary>
        /// The dsDomain of this object.
        /// </summary>
        private dsDomain moDom;

        /// <summary>
        /// True: the object was created from a <see cref="DirectoryEntry"/> of the caller or of an
        /// unknown account, which stays theirs and is not disposed here.
        /// </summary>
        private bool mbCreatedExternaly;

        /// <summary>
        /// True if the Dispose of this object was suppressed.
        /// </summary>
        private bool mbDisposeSuppressed;


        #endregion

        #region Properties

        /// <summary>
        /// True if a Dispose is required from the call in the constructor on.
        /// </summary>
        protected virtual bool _bDisposedRequierd
        {
            // This flag is stored inverted, so a new object starts with a dispose required.
            get { return !mbDisposeSuppressed; }
            set { mbDisposeSuppressed = !value; }
        }


        /// <summary>
        /// The object instance.
        /// Allocated by each sub class according to its definition.
        /// The inner obect may be the root or any other branch.
        /// </summary>
        /// <exception cref="Exception">When the method can't return the object.</exception>
        public virtual DirectoryEntry oDE
        {
            get
            {
                // Every member that reads oDE throws here once DeleteTree has set the entry to
                // null.
                if (_oDE == null)
                    throw new Exception("Object was not initialized!");
                return _oDE;
            }
        }

        /// <summary>
        /// The account type.
        /// </summary>
        public e_ADType eAccountType
        {
            get { return _eAccountType; }
        }

        /// <summary>
        /// The domain of this object.
        /// </summary>
        /// <exception cref="Exception">When the domain of the object can't be resolved.</exception>
        public dsDomain oDom
        {
            get
            {
                // A domain object is its own domain, so no cache lookup is done for it.
                if (_eAccountType == e_ADType.Domain)
                {
                    return ((dsDomain) this);
                }
                try
                {
                    // The domain is resolved once through the shared cache and kept. Lookup
                    // failures are rethrown with this object's path.
                    if (moDom == null) moDom = Cache.dsCache.Domains.GetDomainFromAnyDE(oDE);
                    return moDom;
                }
                catch (Exception exp)
                {
                    throw new Exception("Can't get the " + ToString() + " domain!", exp);
                }
            }
        }


        /// <summary>
        /// Get the icon of this object.
        /// </summary>
        public Image imgIcon
        {
            get { return (dsHelper.GetImage(_eAccountType)); }
        }

        /// <summary>
        /// Get the ADS path DistinguishedName of the objects.
        /// </summary>
        public string sDistinguishedName
        {
            get
            {
                try
                {
                    // The DN is fetched lazily. Null and empty both trigger a fresh read, which is
                    // how RefreshPropertyCache and MoveTo invalidate it.
                    if (string.IsNullOrEmpty(msDistinguishedName))
                        msDistinguishedName = (string) oDE.InvokeGet("DistinguishedName");
                    return msDistinguishedName;
                }
                catch (Exception exp)
                {
                    throw new Exception("Can't get the " + ToString() +
                                        " Distinguised name!", exp);
                }
            }
        }


        /// <summary>
        /// True if the DirectoryEntry is valid (Exist).
        /// </summary>
        public bool IsDirectoryEntryExists
        {
            get
            {
                try
                {
                    // Any failure to load the entry from the server is reported as false rather
                    // than thrown.
                    oDE.RefreshCache();
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// RefreshPropertyCache.
        /// Also clear the cached properties
        /// </summary>
        /// <returns>RefreshPropertyCache</returns>
        public bool RefreshPropertyCache()
        {
            try
            {
                // The DN cache is reset before refreshing, so the next read goes back to the
                // entry. The cached name is not reset.
                msDistinguishedName = null;
                oDE.RefreshCache();
                return true;
            }
            catch (Exception exp)
            {
                throw new Exception("Error while trying to refresh DirectoryEntry Cache of " + oDE.Path + " .", exp);
            }
        }


        /// <summary>
        /// Get an array of the object's OUs, starting with the less relative OU.
        /// </summary>
        public string[] OUs
        {
            get
            {
                try
                {
                    // Only canonicalName ("domain/OU/.../name") is reloaded from the server before
                    // it is read from the property cache.
                    oDE.RefreshCache(new[] {"canonicalName"});

                    ArrayList arrCollection = new ArrayList();
                    PropertyValueCollection dnElements;
                    dnElements = null;

                    string[] arrPaths = null;
                    dnElements = _oDE.Properties["canonicalName"];
                    string[] retValue;

                    // Each prefix element is joined with the one before it, so "a/b/c" becomes
                    // {"a", "a/b", "c"}. If the attribute has several values, only the last one's
                    // result is kept.
                    foreach (string dn in dnElements)
                    {
                        arrPaths = dn.Split(new[] {'/'});

                        for (int i = 1; i < arrPaths.Length - 1; i++)
                            arrPaths[i] = (arrPaths[i - 1] + "/" + arrPaths[i]);
                    }
                    // Dropping the last element removes the unjoined tail, so {"a", "a/b", "c"} is
                    // returned as {"a", "a/b"}.
                    Array.Resize(ref arrPaths, arrPaths.Length - 1);
                    retValue = arrPaths;
                    return retValue;
                }
                catch (Exception exp)
                {
                    throw new Exception("Can't get the object's OUs from " + oDE.Path, exp);
                }
            }
        }

        /// <summary>
        /// Object Name.
        /// </summary>
        /// <returns>String - The object Name.</returns>
        public string sName
        {
            get
            {
                try
                {
                    // The name is cached after the first non-empty read and is not reset by
                    // RefreshPropertyCache.
                    if (String.IsNullOrEmpty(msName))
                        msName = Convert.ToString(oDE.Properties["name"].Value);
                    return msName;
                }
                catch (Exception exp)
                {
                    throw new Exception("Can't get " + oDE.ToString() + " name!", exp);
                }
            }
        }


        /// <summary>
        /// Object's BaseOU.
        /// </summary>
        /// <returns>The BaseOU.</returns>
        public dsOU OU
        {
            get
            {
                try
                {
                    // Each read builds a new dsOU from the DN's OU part and this object's domain.
                    string sCurrectPath = dsOU.GetOUPathFromDistinguishedName(sDistinguishedName);
                    return new dsOU(oDom, sCurrectPath);
                }
                catch (Exception exp)
                {
                    throw new Exception("Can't get the OU.", exp);
                }
            }
        }


        /// <summary>
        /// Returns the Readble domain name.
        /// The ldap://DC=a,DC=b is translated to a.b
        /// </summary>
        /// <returns>String - the Readble domain name.</returns>
        public string sReadableDN
        {
            get
            {
                string sReadableDN;

                sReadableDN = dsHelper.ParseDN(oDE.Path);
                return sReadableDN;
            }
        }


        /// <summary>
        /// Get the DistinguishedName (lower-cased) of the account's parent OU or container.
        /// </summary>
        public string sOUDN
        {
            get
            {
                string sReturn = Convert.ToString(oDE.Properties["DistinguishedName"].Value).ToLower();

                // IndexOf gives -1 when the value has no '/', so iStart becomes 0 and the whole
                // lower-cased DN is kept.
                int iStart = sReturn.IndexOf('/') + "/".Length;
                sReturn = sReturn.Substring(iStart);

                // Both searches run on the lower-cased text, so "CN=" and "OU=" in any case are
                // found. Each looks for the comma that opens a parent component.
                int iCN = sReturn.IndexOf(@",cn=");
                int iOU = sReturn.IndexOf(@",ou=");

                // The cut point is the first ",ou=" unless a ",cn=" comes before it or no ",ou="
                // exists. The text is then returned from just past that comma, so
                // "cn=john,ou=sales,dc=x" gives "ou=sales,dc=x".
                int iEnd = iOU;
                if (!(iCN <= 0 || (iCN >= iEnd && iOU >= 0)))
                    iEnd = iCN;

                sReturn = sReturn.Substring(iEnd + 1);

                return (sReturn);
            }
        }

        /// <summary>
        /// Get/Set description.
        /// </summary>
        public string Description
        {
            get
            {
                string sReturn = Convert.ToString(GetADProp("Description"));

                return sReturn;
            }
            set
            {
                SetProperty(value, "Description");
            }
        }
        #endregion


        #region Constructors

        /// <param name="AccountType">The account type.</param>
        protected dsBaseObject(e_ADType AccountType)
        {
            msDistinguishedName = null;
            if (AccountType != e_ADType.Domain)
            {
                throw new Exception(
                    "You can't call this constructor with Domain Type, you should use the dsDomain inherits constructor,  for the domain creation!");
            }
            _eAccountType = AccountType;
        }

        /// <param name="AccountType">The account type.</param>
        /// <param name="oDE">The DirectoryEntry object to base this account on.</param>
        protected dsBaseObject(e_ADType AccountType, DirectoryEntry oDE)
        {
            // An entry passed in is used as is and marked as created externally.
            msDistinguishedName = null;
            _eAccountType = AccountType;
            _oDE = oDE;
            mbCreatedExternaly = true;
        }

        /// <param name="AccountType">The account type.</param>
        /// <param name="sLDAPString">The LDAP string of the entry to bind on.</param>
        protected dsBaseObject(e_ADType AccountType, string sLDAPString)
        {
            msDistinguishedName = null;
            try
            {
                _eAccountType = AccountType;
                _oDE = new DirectoryEntry(sLDAPString);
            }
            catch (Exception exp)
            {
                throw new Exception("Can't create the account from ldap string! Path= " + sLDAPString, exp);
            }
        }

        /// <param name="AccountType">The account type.</param>
        /// <param name="oUKA">The unknown account this account will be based on.</param>
        protected dsBaseObject(e_ADType AccountType, dsUnknownAccount oUKA)
        {
            msDistinguishedName = null;
            try
            {
                _eAccountType = AccountType;
                // This object shares the same DirectoryEntry instance as the unknown account
                // rather than opening a new one, so the entry stays the unknown account's.
                _oDE = oUKA.oDE;
                mbCreatedExternaly = true;
            }
            catch (Exception exp)
            {
                throw new Exception("Can't create the account from unknown account! Account" + oUKA.ToString() +
                                    ".", exp);
            }
        }


        /// <summary>
        /// Construct with oDE as root, sFilter as search filter and oScope as search scope.
        /// This method will set the object to the first founded object.
        /// </summary>
        /// <param name="eObjectType">The object type.</param>
        /// <param name="oDE">The root to search.</param>
        /// <param name="sFilter">The LDAP filter. </param>
        /// <param name="oScope">Search scope.</param>
        protected dsBaseObject(e_ADType eObjectType, DirectoryEntry oDE, string sFilter, SearchScope oScope)
        {
            msDistinguishedName = null;
            _eAccountType = eObjectType;
            if (oDE == null)
                throw new Exception("In order to set via search, you should give an none-null oDE paramter.");

            DirectorySearcher oSearcher = null;
            try
            {
                // Only distinguishedName is requested, since the result is used just to bind a
                // DirectoryEntry.
                oSearcher = new DirectorySearcher(oDE,
                                                          sFilter, new[] {"distinguishedName"},
                                                          oScope);

                // Only the first match is used; further matches are ignored.
                SearchResult oResults = oSearcher.FindOne();

                // This throw happens inside the try, so it reaches the caller wrapped with the
                // path, filter and scope.
                if (oResults == null)
                    throw new Exception("Can't get the object from the search results.");

                _oDE = oResults.GetDirectoryEntry();
            }
            catch (Exception exp)
            {
                throw new Exception("Error while trying to set the object via the search. Path=" + oDE.Path +
                                    ", Filter= " + sFilter + ", Search Scope= " + oScope.ToString(), exp);
            }
            finally
            {
                // The searcher is released whether the search succeeded or failed; the bound entry
                // is owned by this object.
                if (oSearcher != null)
                    oSearcher.Dispose();
            }
        }


        /// <summary>
        /// Constructor with name for the robot to set.
        /// sAccountName is built from domain and the account name.
        /// The account name should NOT include the domain name.
        /// Note: All properties in the account are as it exist in the DB, and not as in the class.
        /// This method should be called only within a dsAccount subclasses,
        /// and you should specify the eAccountType to establish an account type.
        /// </summary>
        /// <param name="eObjectType">The object type.</param>
        /// <param name="sDistinguishedName">DistinguishedName path of the AD object (OU may also suite).</param>
        /// <param name="oDom">The domain of the object.</param>
        protected dsBaseObject(e_ADType eObjectType, string sDistinguishedName, dsDomain oDom)
        {
            msDistinguishedName = null;
            try
            {
                _eAccountType = eObjectType;
                // The DN is appended directly to the domain LDAP string, so it must not carry its
                // own prefix.
                _oDE = new DirectoryEntry(oDom.sDomainLDAPString + sDistinguishedName);
            }
            catch (Exception exp)
            {
                throw new Exception("Can't create AD object!\n Account Name: " + sDistinguishedName, exp);
            }
        }

        #endregion


        #region Destructor

        /// <summary>
        /// Should never be overriden!
        /// SHOULD ONLY Call dispose and DO NOT PARTICIPATE the GC!
        /// </summary>
        ~dsBaseObject()
        {
            // The disposing argument is ignored, so the finalizer also disposes the wrapped
            // DirectoryEntry unless SuppressDispose or Dispose ran first or the entry is not ours.
            Dispose(false);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets a read-only value for the specified attribute from the object's property cache.
        /// </summary>
        /// <param name="sPropName">The name of the attribute to get the value from.
        /// The sPropName must exactly match an attribute name in the schema of the AD object.</param>
        /// <returns>
        /// The value of the specified property name from the object's property cache.
        /// </returns>
        public object GetADProp(string sPropName)
        {
            try
            {
                return oDE.InvokeGet(sPropName);
            }
            catch (Exception exp)
            {
                throw new Exception("Can't get the account property! Property name=" + sPropName +
                                    ", DE= " + oDE.Path + ".", exp);
            }
        }

        /// <summary>
        /// Gets a read-only collection of values for the specified attribute from the object's property cache.
        /// Even if the property holds 1 object,it will be returned as an array with 1 element.
        /// If the object doesnt exist NULL will be returned.
        /// </summary>
        /// <param name="sPropName">The name of the attribute to get the values from. </param>
        /// <returns>The collection of values for the specified attribute from the object's property cache.
        /// Might return NULL if the field in the DB is null.
        /// </returns>
        public object[] GetADPropMultiValue(string sPropName)
        {
            try
            {
                object oValue = oDE.InvokeGet(sPropName);
                object[] arrValue = null;
                if (oValue != null)
                {
                    // Multi-valued results come back as an array and are cast to object[]. A
                    // single value is wrapped as a one-element array, and null stays null.
                    if (oValue.GetType().IsArray)
                        arrValue = (object[]) oValue;
                    else
                    {
                        arrValue = new object[1];
                        arrValue[0] = oValue;
                    }
                }


                return arrValue;
            }
            catch (Exception exp)
            {
                throw new Exception("Can't get the account property value! Property name=" + sPropName +
                                    ", DE= " + oDE.Path + ".", exp);
            }
        }


        /// <summary>
        /// Clears the values of the specified attribute in the property cache.
        /// </summary>
        /// <param name="sProperty">The name of the attribute to invalidate.</param>
        public void ClearProperty(string sProperty)
        {
            try
            {
                _oDE.Properties[sProperty].Clear();
            }
            catch (Exception exp)
            {
                throw new Exception(
                    "Error while trying to clear the DirectoryEntry cache propery! Property name= " + sProperty +
                    ", DE= " + ToString() + ".", exp);
            }
        }

        /// <summary>
        /// Set a <see cref="DirectoryEntry"/> property to array of values.
        /// </summary>
        /// <param name="arrValue">The array of values to insert to <paramref name="sProperty"/></param>
        /// <param name="sProperty">The name of the property to set.</param>
        /// <exception cref="Exception">When method fails to set the property.</exception>
        public void SetProperty(object[] arrValue, string sProperty)
        {
            try
            {
                // A null array clears the attribute instead of writing a value.
                if (arrValue == null)
                {
                    ClearProperty(sProperty);
                    return;
                }
                // The forest name selects which cached schema decides whether the attribute is
                // single or multi valued.
                dsAttribute oAttribute = Cache.dsCache.SchemeCache[oDom.oForest.Name].Attributes[sProperty];
                if (!oAttribute.IsSingleValue)
                {
                    // Multi-valued attributes are replaced: existing values are cleared, then the
                    // whole array is added.
                    ClearProperty(sProperty);
                    AddPropertyValues(arrValue, sProperty);
                    return;
                }
                // GetUpperBound(0) is 0 for one element and -1 for an empty array. Only arrays of
                // two or more elements are rejected here.
                if (arrValue.GetUpperBound(0) > 0)
                    throw new Exception("The attribute is a single valued attribute, but the array holds more than 1 element.");
                SetPropertyValue(arrValue, sProperty);
            }
            catch (Exception exp)
            {
                throw new Exception("Can't set the object property:" + sProperty + " = " + sxArrays.ConvertArrayToString(arrValue, ';') + ".", exp);
            }
        }

        /// <summary>
        /// Set a <see cref="DirectoryEntry"/> property to a value.
        /// </summary>
        /// <param name="sValue">The value to insert to <paramref name="sProperty"/></param>
        /// <param name="sProperty">The name of the property to set.</param>
        /// <exception cref="Exception">When method fails to set the property.</exception>
        public void SetProperty(string sValue, string sProperty)
        {
            SetProperty(new object[] { sValue }, sProperty);
        }
        /// <summary>
        /// Dispose the Account.
        /// </summary>
        /// <param name="disposing">Not used; the entry is disposed either way, unless created externally.</param>
        public void Dispose(bool disposing)
        {
            try
            {
                // The flag is cleared before anything is released, so a second call, including one
                // from the finalizer, returns at once.
                if (!_bDisposedRequierd)
                    return;
                _bDisposedRequierd = false;

                // After an explicit dispose the finalizer has nothing left to do. Any exception
                // during disposal is swallowed, so Dispose never throws.
                GC.SuppressFinalize(this);

                if (_oDE != null && !mbCreatedExternaly)
                    _oDE.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The object should delete itself from the directory.
        /// </summary>
        public void DeleteTree()
        {
            try
            {
                // After deletion the entry is disposed and nulled, so later use of oDE throws
                // "Object was not initialized!".
                _oDE.DeleteTree();
                _oDE.Dispose();
                _oDE = null;
            }
            catch (Exception exp)
            {
                throw new Exception("Can't delete the account!\n Account:" + _oDE.Path + ".", exp);
            }
        }


        /// <summary>
        /// True if this account is part of a given OU
        /// </summary>
        /// <param name="oDSObject">The object.</param>
        /// <param name="lstOUs">list of OUs with their DistinguishedNames (any part of the Account DN)</param>
        /// <returns>True if this account is part of a given OU</returns>
        public static bool IsInOUList(dsBaseObject oDSObject, List<string> lstOUs)
        {
            string sDN;

            try
            {
                // A null list is treated as no OUs rather than as an error.
                if (lstOUs == null)
                    return false;

                sDN = oDSObject.sDistinguishedName.ToLower();

                foreach (string cOu in lstOUs)
                {
                    // The match is a case-insensitive suffix test, so any trailing part of the DN
                    // counts, such as a bare "dc=" part.
                    if (sDN.EndsWith(cOu.ToLower()))
                        return true;
                }

                return false;
            }
            catch (Exception exp)
            {
                throw new Exception("Can't check if " + oDSObject.ToString() + "is in OU list?", exp);
            }
        }


        /// <summary>
        /// Move to *only within domain!* (use: 
        /// This method will not guard against dispose DE afterwards (unlike DSOU).
        /// </summary>
        /// <param name="oTargetContainer">The target OU.</param>
        public void MoveTo(DirectoryEntry oTargetContainer)
        {
            try
            {
                // An entry bound through a path containing "/CN=" is rebound to a new entry built
                // from the domain LDAP string and the cached DN before moving. The old entry is
                // disposed unless created externally, and this object now owns the new one.
                if (oDE.Path.ToUpper().Contains(@"/CN="))
                {
                    DirectoryEntry de =
                        new DirectoryEntry(oDom.sDomainLDAPString + sDistinguishedName);
                    if (!mbCreatedExternaly) oDE.Dispose();
                    _oDE = de;
                    mbCreatedExternaly = false;
                }

                _oDE.MoveTo(oTargetContainer);
                _oDE.CommitChanges();

                // An empty string counts as unset in sDistinguishedName, so the next read fetches
                // the DN after the move.
                msDistinguishedName = String.Empty;
            }
            catch (Exception exp)
            {
                throw new Exception("Can't move account " + sDistinguishedName + " to " +
                                    oTargetContainer.Path + ".", exp);
            }
        }

        /// <summary>
        /// Move to *only within domain!* (use: 
        /// Warning: if the directory entry changed, should type Directory Entry dispose manually.
        /// </summary>
        /// <param name="bCommit">True to commit after move.</param>
        /// <param name="bFlushUncommitedChanges">True to commit and refresh before move.</param>
        /// <param name="oTargetContainer">The target OU.</param>
        public void MoveTo(DirectoryEntry oTargetContainer ,bool bFlushUncommitedChanges, bool bCommit)
        {
            try
            {
                // Pending changes are committed before the entry may be swapped below. The new
                // DirectoryEntry has its own cache and would not carry them.
                if (bFlushUncommitedChanges)
                {
                    oDE.CommitChanges();
                    oDE.RefreshCache();
                }
                if (oDE.Path.ToUpper().Contains(@"/CN="))
                {
                    DirectoryEntry de =
                        new DirectoryEntry(oDom.sDomainLDAPString + sDistinguishedName);
                    if (!mbCreatedExternaly) oDE.Dispose();
                    _oDE = de;
                    mbCreatedExternaly = false;
                }

                _oDE.MoveTo(oTargetContainer);
                // The DN cache is reset even when bCommit is false, so a read before commit
                // fetches the value from the uncommitted entry.
                msDistinguishedName = String.Empty;
                if (bCommit)
                    _oDE.CommitChanges();
                
            }
            catch (Exception exp)
            {
                throw new Exception("Can't move account " + sDistinguishedName + " to " +
                                    oTargetContainer.Path + ".", exp);
            }
        }

        /// <summary>
        /// Override ToString method and returns the account ADPath.
        /// </summary>
        /// <returns>String - the account ADPath.</returns>
        public override string ToString()
        {
            try
            {
                // The path is used in error messages, so failures here return an empty string
                // instead of throwing while another error is being built.
                return oDE.Path;
            }
            catch
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Set the object not to push an Dispose.
        /// </summary>
        public void SuppressDispose()
        {
            // Dispose will return early and the finalizer is cancelled, so the wrapped entry is
            // left for the caller to release.
            mbDisposeSuppressed = true;
            GC.SuppressFinalize(this);
        }


        #endregion;

        #region Private Methods

        /// <summary>
        /// Called for the <see cref="SetProperty(object[], string)"/> method.
        /// Set a value into a single valued attribute.
        /// Should NOT commit.
        /// </summary>
        /// <param name="arrValue">The value array to set</param>
        /// <param name="sProperty">The DirectoryEntry property to set</param>
        /// <exception cref="Exception">When Fails to set the property.</exception>
        private void SetPropertyValue(object[] arrValue, string sProperty)
        {
            string sValue = sxArrays.GetStringFromArray(arrValue);
            try
            {
                // Any casing of "ou" is treated as a rename. Pending changes are committed first,
                // and the value becomes the new RDN "OU=<value>".
                if (sProperty.ToLower() == "ou")
                {
                    _oDE.CommitChanges();
                    _oDE.Rename("OU="+sValue);
                }
                else
                {
                    // Other single-valued attributes are written to the cache only; the caller
                    // commits.
                    _oDE.InvokeSet(sProperty, arrValue);
                }
            }
            catch (Exception exp)
            {
                throw new Exception(
                    "Error while trying to set the DirectoryEntry single valued property! Property name=" + sProperty +
                    ", DE= " + ToString() + ", value=" + sValue + ".", exp);
            }
        }

        /// <summary>
        /// Called for the <see cref="SetProperty(object[], string)"/> method.
        /// Set an array of values into a multi valued attribute.
        /// Should NOT commit.
        /// </summary>
        /// <param name="arrValue">The value array to set</param>
        /// <param name="sProperty">The DirectoryEntry property to set</param>
        /// <exception cref="Exception"> When unable to set the property.</exception>
        private void AddPropertyValues(object[] arrValue, string sProperty)
        {
            string sValue = sxArrays.GetStringFromArray(arrValue);
            try
            {
                 // Values are appended; SetProperty clears the attribute first so the result is a
                 // replacement.
                 _oDE.Properties[sProperty].AddRange(arrValue);
            }
            catch (Exception exp)
            {
                throw new Exception(
                    "Error while trying to set the DirectoryEntry cache propery! Property name=" + sProperty +
                    ", DE= " + ToString() + ", value=" + sValue + ".", exp);
            }
        }

        /// <summary>
        /// Fire an event of non critical error exception.
        /// Will be called every time a non-critical exception is thrown.
        /// </summary>
        /// <param name="exp">The non-critical exception that just thrown.</param>
        protected void FireNonCriticalErrorEvent(Exception exp)
        {
            // With no subscribers the error is dropped silently.
            if(evntNonCriticalErrorEvent!=null)
                evntNonCriticalErrorEvent(exp);
        }
        #endregion;
    }
}
