using System;
using System.Linq;
using System.Text;
using System.DirectoryServices;
using System.Security.Principal;
using CalnoRix.API;


namespace CalnoRix.DS
{
    /// <summary>
    /// A class that represents an AD computer object that can be authenticated against
    /// </summary>
    public class dsComputer: dsAuthenticatableAccount
    {
        /// <summary>
        /// Both fields are filled on first read, and null means "not read yet".
        /// </summary>
        private string strOS = null;
        private bool? bIsDC = null;

        /// <summary>
        /// Returns the computer's domain name
        /// </summary>
        /// <returns></returns>
        public static string GetComputerDomain()
        {
            try
            {
                StringBuilder sb = new StringBuilder(260);
                // In: buffer capacity of 260 characters. The call updates it with the length
                // written.
                uint x = 260;
                bool success = sxKernel32.GetComputerNameEx(sxKernel32.COMPUTER_NAME_FORMAT.ComputerNameDnsDomain, sb, ref x);

                // A failed call yields null rather than an exception.
                if (!success)
                    return null;

                string strDomain = sb.ToString();
                return strDomain;
            }
            catch (Exception ex)
            {
                throw new Exception("Could not retrieve computer domain", ex);
            }
        }

        /// <summary>
        /// Returns the computer's domain
        /// </summary>
        /// <returns></returns>
        public static dsDomain GetComputerDomainObject()
        {
            dsDomain oDomain = CalnoRix.DS.Cache.dsCache.Domains.GetDomain(GetComputerDomain());
            return oDomain;
        }

        /// <summary>
        /// Computer sAMAccountNames end with "$": "PC01" becomes "PC01$", and "PC01$" is kept as
        /// is. Null or empty input throws.
        /// </summary>
        private static string ToComputerSamAccountName(string sComputerName)
        {
            if (String.IsNullOrEmpty(sComputerName))
                throw new Exception("Input cannot be null");

            string sSamAccountName;
            if (sComputerName.EndsWith("$"))
                sSamAccountName = sComputerName;
            else
                sSamAccountName = sComputerName + "$";

            return sSamAccountName;
        }

        /// <summary>
        /// Each LDAP filter special character is replaced by a backslash and its hex code, so the
        /// value cannot change the filter's structure. For example, "web*" becomes "web\2a". Null
        /// or empty input is returned unchanged.
        /// </summary>
        private static string EscapeLdapFilterValue(string sValue)
        {
            if (String.IsNullOrEmpty(sValue))
                return sValue;

            StringBuilder sb = new StringBuilder(sValue.Length);
            foreach (char c in sValue)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\5c"); break;
                    case '*': sb.Append("\\2a"); break;
                    case '(': sb.Append("\\28"); break;
                    case ')': sb.Append("\\29"); break;
                    case '\0': sb.Append("\\00"); break;
                    default: sb.Append(c); break;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Search a computer in the specified OU
        /// </summary>
        /// <param name="oOU">OU to search in</param>
        /// <param name="sComputerName">Name of the machine (Friendly name or AD formated)</param>
        /// <param name="eSearchScope">Search scope</param>
        /// <returns></returns>
        public static dsComputer SearchInOU(dsOU oOU, string sComputerName, SearchScope eSearchScope)
        {
            DirectorySearcher oDS = null;
            try
            {
                // The name is normalised first, so it matches whether or not the caller included
                // the "$". The error message then shows the normalised name.
                sComputerName = ToComputerSamAccountName(sComputerName);

                oDS = new DirectorySearcher(oOU.oDE, "(&(objectCategory=computer)(ObjectClass=Computer)(sAMAccountName=" + EscapeLdapFilterValue(sComputerName) + "))");
                oDS.SearchScope = eSearchScope;

                // Only the first match is used. No match returns null rather than throwing.
                SearchResult searchResult = oDS.FindOne();
                if (searchResult == null)
                    return null;

                return new dsComputer(searchResult.Path);
            }
            catch (Exception e)
            {
                throw new Exception("Could not search for computer '" + sComputerName + "' in '" + oOU.ToString() + "'", e );
            }
            finally
            {
                // The searcher is disposed on every path, including early returns and errors.
                if (oDS != null)
                    oDS.Dispose();
            }
        }
        
        /// <summary>
        /// Search a computer in the specified OU by the value of an RDN attribute
        /// </summary>
        /// <param name="oOU">OU to search in</param>
        /// <param name="sValueToMatch">value to pass in search</param>
        /// <param name="eSearchScope">Search scope</param>
        /// <param name="sSearchByAttribute">Attribute name to search by</param>
        /// <returns></returns>
        public static dsComputer SearchInOU(dsOU oOU, string sValueToMatch, SearchScope eSearchScope, string sSearchByAttribute)
        {
            DirectorySearcher oDS = null;
            try
            {
                // Only the value is escaped. sSearchByAttribute goes into the filter as given, so
                // it must be a plain attribute name.
                oDS = new DirectorySearcher(oOU.oDE, "(&(objectCategory=computer)(ObjectClass=Computer)(" + sSearchByAttribute + "=" + EscapeLdapFilterValue(sValueToMatch) + "))");
                oDS.SearchScope = eSearchScope;

                SearchResult searchResult = oDS.FindOne();
                if (searchResult == null)
                    return null;

                return new dsComputer(searchResult.Path);
            }
            catch (Exception e)
            {
                throw new Exception("Could not search for computer by '" + sSearchByAttribute +"' with a value of '" + sValueToMatch + "' in '" + oOU.ToString() + "'", e);
            }
            finally
            {
                if (oDS != null)
                    oDS.Dispose();
            }
        }

        /// <summary>
        /// Checks if a computer exists in the ou
        /// </summary>
        /// <param name="oOU">OU to search in</param>
        /// <param name="sComputerName">Name of the machine (Friendly name or AD formated)</param>
        /// <param name="oScope">Scope to use for search</param>
        /// <returns></returns>
        public static bool Exists(dsOU oOU, string sComputerName, SearchScope oScope)
        {
            // This matches by sAMAccountName. Search errors propagate as exceptions rather than
            // returning false.
            return (dsComputer.SearchInOU(oOU, sComputerName, oScope) == null ? false : true);
        }

        /// <summary>
        /// Construct a computer object using LDAP String
        /// </summary>
        /// <param name="sLDAPString">LDAP string to use</param>
        public dsComputer(string sLDAPString)
            : base(e_ADType.Machine, sLDAPString)
        { }

        /// <summary>
        /// Construct a computer object using directory entry
        /// </summary>
        /// <param name="oDE">Directory entry to use</param>
        public dsComputer(DirectoryEntry oDE)
            : base(e_ADType.Machine, oDE)
        { }

        /// <summary>
        /// Construct a computer object using directory entry and search criterias
        /// </summary>
        /// <param name="oDE">Directory entry to use</param>
        /// <param name="sFilter">Filter to use</param>
        /// <param name="oScope">Search scope</param>
        public dsComputer(DirectoryEntry oDE, string sFilter, SearchScope oScope)
            : base(e_ADType.Machine, oDE, sFilter, oScope)
        { }

        /// <summary>
        /// Creates a new computer based on distiguished name and domain
        /// </summary>
        /// <param name="sDistinguishedName"></param>
        /// <param name="oDom"></param>
        public dsComputer(string sDistinguishedName, dsDomain oDom)
            : base(e_ADType.Machine, oDom, sDistinguishedName)
        { }

        /// <summary>
        /// Returns whether the machine is a domain controller
        /// </summary>
        public bool bIsDomainController
        {
            get
            {
                try
                {
                    if (this.bIsDC == null)
                        this.bIsDC = Convert.ToInt32(this.GetADProp("primaryGroupID")) == 516; // Domain Controllers

                    return Convert.ToBoolean(this.bIsDC);
                }
                catch (Exception e)
                {
                    throw new Exception("Could not determine whether or not this object represents a domain controller: " + this.ToString(), e);
                }
            }
        }

        /// <summary>
        /// Returns the operating system of the machine
        /// </summary>
        public string sOperatingSystem
        {
            get
            {
                try
                {
                    if (this.strOS == null)
                        this.strOS = Convert.ToString(this.GetADProp("operatingSystem"));

                    return this.strOS;
                }
                catch (Exception e)
                {
                    throw new Exception("Could not read operating system for " + this.ToString(), e);
                }
            }
        }

        /// <summary>
        /// Returns wether the machine is a server or not
        /// </summary>
        public bool bIsServer
        {
            get
            {
                try
                {
                    // The comparison ignores case: "Windows Server 2019 Standard" gives true. An
                    // empty operating system gives false.
                    return this.sOperatingSystem.ToLower().Contains("windows server");
                }
                catch (Exception e)
                {
                    throw new Exception("Could not retrieve whether or not '" + this.ToString() + "' is a server", e);
                }
            }
        }

        /// <summary>
        /// Returns the machines short name
        /// </summary>
        public string sShortSamAccountName
        {
            get
            {
                if (String.IsNullOrEmpty(this.sSAMAccountName))
                    return String.Empty;

                // "PC01$" becomes "PC01". Only one trailing "$" is removed.
                if (this.sSAMAccountName.EndsWith("$"))
                    return this.sSAMAccountName.Substring(0, this.sSAMAccountName.Length - 1);

                return this.sSAMAccountName;
            }
        }

        /// <summary>
        /// Name of the directory attribute that holds this account's control flags.
        /// </summary>
        protected override string _sAccountControlPropertyString
        {
            get { return "userAccountControl"; }
        }
    }
}
