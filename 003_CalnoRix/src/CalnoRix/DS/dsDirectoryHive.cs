/*
 * Opens a settings key for one application at OU=product,OU=company under the OU=Software
 * container of a domain, and creates either OU when it is missing. Each constructor stores the
 * domain, taken from dsCache when none is given, and any company or product override, then calls
 * init. init looks up each level with HasChild and adds a missing one with Children.Add. It leaves
 * the product entry in _oDE for the inherited key methods, and the finalizer disposes that entry.
 */
using System;
using CalnoRix.DS.Cache;

namespace CalnoRix.DS
{
    public class dsDirectoryHive : dsDirectoryKey
    {
        /// <summary>
        /// Optional overrides. When either is null or empty, the getters below fall back to the
        /// running application's WinForms ProductName and CompanyName.
        /// </summary>
        private string _sProductName;
        private string _sCompany;

        private string _getProductName()
        {
            if(string.IsNullOrEmpty(_sProductName))
            {
                return System.Windows.Forms.Application.ProductName;
            }
            return _sProductName;
        }

        private string _getCompany()
        {
            if (string.IsNullOrEmpty(_sCompany))
            {
                return System.Windows.Forms.Application.CompanyName;
            }
            return _sCompany;
        }

        /// <summary>
        /// Every constructor sets _oDom before init, because init reads its LDAP string and suffix.
        /// </summary>
        public dsDirectoryHive()
        {
            this._oDom = dsCache.Domains.GetDomain();
            this.init();
        }

        public dsDirectoryHive(dsDomain oDom)
        {
            this._oDom = oDom;
            this.init();
        }

        public dsDirectoryHive(dsDomain oDom, string sProductName)
        {
            this._oDom = oDom;
            this._sProductName = sProductName;
            this.init();
        }

        public dsDirectoryHive(dsDomain oDom, string sCompany, string sProductName)
        {
            this._oDom = oDom;
            this._sProductName = sProductName;
            this._sCompany = sCompany;
            this.init();
        }

        ~dsDirectoryHive()
        {
            if(this._oDE != null)
            {
                this._oDE.Dispose();
            }
        }

        private void init()
        {
            System.DirectoryServices.DirectoryEntry tmpCompany = null;
            System.DirectoryServices.DirectoryEntry tmpApp = null;

            try
            {
                // The Software container is only bound here and never created; the company and
                // product OUs are created beneath it.
                tmpCompany = new System.DirectoryServices.DirectoryEntry(this._oDom.sDomainLDAPString + ",OU=Software," + this._oDom.sDomainLDAPSuffix);

                try
                {
                    // A missing company OU means the product OU is missing too. So both are added
                    // and committed, and the method returns before the second lookup.
                    if (!HasChild(tmpCompany,"OU="+ _getCompany(), out tmpApp))
                    {
                        tmpApp = tmpCompany.Children.Add("OU=" + _getCompany(), "organizationalUnit");
                        tmpApp.CommitChanges();

                        this._oDE = tmpApp.Children.Add("OU=" + _getProductName(), "organizationalUnit");
                        this._oDE.CommitChanges();
                        return;
                    }
                }
                catch (Exception e1)
                {
                    throw new Exception("Cannot create OU=" + System.Windows.Forms.Application.CompanyName + ", OU=Software! The User has Insufficient access rights! (Do NOT use to complicated names for your corporate or program title (0_['_']_0) )", e1);
                }

                try
                {
                    // Reached only when the company OU exists, with tmpApp holding the entry that
                    // HasChild found for it.
                    if (!HasChild(tmpApp, "OU=" + _getProductName(),out this._oDE))
                    {
                        this._oDE = tmpApp.Children.Add("OU=" + _getProductName(), "organizationalUnit");
                        this._oDE.CommitChanges();
                    }
                }
                catch (Exception e2)
                {
                    throw new Exception("Cannot create OU=" + System.Windows.Forms.Application.ProductName + "!", e2);
                }

            }
            catch (Exception e)
            {
                // The two wrapped failures above are caught here too, so callers get this message
                // with the specific one as its InnerException.
                throw new Exception("DSUtils Exception, maybe you are facing with the InvalidPasswordExpirationOrNoAccesRights.", e);
            }
            finally
            {
                // _oDE is a separate entry, obtained from Add or from the search result, so
                // disposing these temporaries leaves it usable.
                if (tmpCompany != null)
                {
                    tmpCompany.Dispose();
                }
                if(tmpApp != null)
                {
                    tmpApp.Dispose();
                }
            }
        }

        /// <summary>
        /// Searches only the direct children of oDE and fetches just the Name attribute. On a match
        /// child gets a new entry for it; otherwise child stays null and false is returned.
        /// </summary>
        public bool HasChild(System.DirectoryServices.DirectoryEntry oDE, string filter, out System.DirectoryServices.DirectoryEntry child)
        {
            child = null;
            bool bTemp = false;


            // A leading "OU=" is dropped, so "OU=X" becomes "(Name=X)"; when no child matches,
            // the caller treats the child as missing and tries to create it.
            string sName = filter.StartsWith("OU=", StringComparison.OrdinalIgnoreCase) ? filter.Substring(3) : filter;
            using (System.DirectoryServices.DirectorySearcher directorySearcher = new System.DirectoryServices.DirectorySearcher(oDE, String.Format("(Name={0})", sName), new string[] { "Name" }, System.DirectoryServices.SearchScope.OneLevel))
            {
                System.DirectoryServices.SearchResult res = directorySearcher.FindOne();
                if (res != null)
                {
                    bTemp = true;
                    child = res.GetDirectoryEntry();
                }
            }

            return bTemp;
        }
    }
}
