/*
 * Turns a report's options into a readable multi-line summary of its settings, and parses the
 * "SID|type" entries that make up an account filter. The summary resolves each filtered SID to a
 * login name through the shared unknown-accounts cache. The instance overload only unpacks fields
 * and hands them to the parameter overload, which builds the text. The file also holds event data
 * carrying a SID, a comparer that sorts strings in descending case-insensitive order, and SMTP
 * settings mapped to XML elements for XmlSerializer.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using CalnoRix.DS.Cache;
using CalnoRix.DS;
using System.Windows.Forms;

namespace SecReport.Core
{
	#region EventArgs 
	public class EvntAccountAddedToFilter : EventArgs
	{
		private string _sSid;
		public EvntAccountAddedToFilter(string sSid)
		{
			_sSid = sSid;
		}
		public string sSid
		{
			get { return _sSid; }
			set { _sSid = value; }
		}
	}
	#endregion

	#region CustomInsensitiveComparer
    /// <summary>
    /// Compare passes y before x, so lists sort in descending order: Compare("a", "B") compares "B"
    /// with "a" and returns a positive value, placing "a" after "B". Convert.ToString turns a null
    /// argument into an empty string, so nulls compare as empty text.
    /// </summary>
    public class CustomInsensitiveComparer : System.Collections.IComparer
    {
        int System.Collections.IComparer.Compare(Object x, Object y)
        {
            return (new CaseInsensitiveComparer()).Compare(Convert.ToString(y), Convert.ToString(x));
        }
    }
	#endregion

	#region sxSharedFunc - SecReport
    public static class sxSharedFunc
    {
		#region ComposeSettingsLine 
        public static string ComposeSettingsLine(sxSecReportInstance oSecReportInstance)
        {
            try
            {
                // A null instance gives an empty summary rather than an exception.
                if (oSecReportInstance == null)
                    return string.Empty;

                // The files pattern is read from oFilter even when filtering is off, so the filter
                // object is dereferenced here whatever bFilterChecked holds. Any exception is
                // wrapped by the catch below.
                return ComposeSettingsLine(oSecReportInstance.sRootPath,
                                           oSecReportInstance.bHideDenyAces,
                                           oSecReportInstance.bExpandGroups,
                                           oSecReportInstance.bIncludeDomainAccountsOnly,
                                           oSecReportInstance.bIncludeFiles,
                                           oSecReportInstance.bExpandPrimaryGroup,
                                           oSecReportInstance.bIncludeSubFolders,
                                           oSecReportInstance.bIncludeUserAccountsOnly,
                                           oSecReportInstance.bShowDuplicatedIfExists,
                                           oSecReportInstance.bShowAllAces,
                                           oSecReportInstance.bRetrieveFullUserName,
                                           oSecReportInstance.bEnableSidHistory,
                                           oSecReportInstance.oFilter.sFilterPattern,
                                           oSecReportInstance.bFilterChecked,
                                           oSecReportInstance.oFilter);
            }
            catch (Exception innerEx)
            {
                throw new Exception("An unexpected error was occured during ComposeSettingsLine.", innerEx);
            }
        }

		public static string ComposeSettingsLine(string sDirectoryName,
                                                 bool bHideDenyAces,
                                                 bool bExpandGroups,
                                                 bool bIncludeDomainAccountsOnly,
                                                 bool bIncludeFiles,
                                                 bool bExpandPrimaryGroup,
                                                 bool bIncludeSubFolders,
                                                 bool bIncludeUserAccountsOnly,
                                                 bool bShowDuplicatedIfExists,
                                                 bool bShowAllAces,
                                                 bool bRetrieveFullUserName,
                                                 bool bEnableSidHistory,
                                                 string sFilter,
                                                 bool bFilterChecked,
                                                 sxSecReportFilter oFilter)
		{
			// Each setting becomes one "Label : value" line ending in "\n", in a fixed order, with
			// booleans shown as Yes or No.
			string sSettings = "";
			try
			{
				sSettings = sSettings + "Report Path : " + sDirectoryName + "\n";
				sSettings = sSettings + "Include subfolders : " + (bIncludeSubFolders ? "Yes" : "No") + "\n";
				sSettings = sSettings + "Include Files : " + (bIncludeFiles ? "Yes" : "No") + "\n";
				sSettings = sSettings + "Files Pattern : " + sFilter + "\n";
				sSettings = sSettings + "Resolve full user name : " + (bRetrieveFullUserName ? "Yes" : "No") + "\n";
				sSettings = sSettings + "Show directories even if permissions are identical to parent : " + (bShowAllAces ? "Yes" : "No") + "\n";
				sSettings = sSettings + "Enable support for migrated accounts : " + (bEnableSidHistory ? "Yes" : "No") + "\n";
				sSettings = sSettings + "Include domain accounts only : " + (bIncludeDomainAccountsOnly ? "Yes" : "No") + "\n";
				sSettings = sSettings + "Expand groups : " + (bExpandGroups ? "Yes" : "No") + "\n";
				sSettings = sSettings + "Expand primary groups : " + (bExpandPrimaryGroup ? "Yes" : "No") + "\n";
				sSettings = sSettings + "Show duplicate entries for group members : " + (bShowDuplicatedIfExists ? "Yes" : "No") + "\n";
				// The "Hide security groups" line shows bIncludeUserAccountsOnly.
				sSettings = sSettings + "Hide security groups : " + (bIncludeUserAccountsOnly ? "Yes" : "No") + "\n";
				sSettings = sSettings + "Hide “Deny” Access Control Entries : " + (bHideDenyAces ? "Yes" : "No") + "\n";

				// The filtered-accounts line appears only when filtering is checked and a filter
				// object exists.
				if (bFilterChecked && oFilter != null )
				{
					string sFilterLogin = string.Empty;
					string sSid;
					int iFilterType;
					string sLogin = string.Empty;

					// Each entry is split into a SID and a filter type. Only the SID is used to
					// look up the account.
					foreach (string sSidAndFilterTypePair in oFilter.lSids)
					{
						try
						{
							sSid = string.Empty;
							iFilterType = 0;
							sLogin = string.Empty;

							// An empty entry leaves sSid empty, and the SecurityIdentifier
							// constructor on the next line then throws, so that entry is skipped.
							InitSidAndFilterType(sSidAndFilterTypePair, out sSid, out iFilterType);

							System.Security.Principal.SecurityIdentifier oSid = new System.Security.Principal.SecurityIdentifier(sSid);
							CalnoRix.DS.dsUnknownAccount ua = CalnoRix.DS.Cache.dsCache.UnkownAccountsCache.GetAccount(oSid);
							sLogin = ua.sLogonName;

							// A built-in group or alias is shown as BUILTIN\ plus its account
							// name. Every other account keeps its logon name.
							if (ua.bIsGroupOrAlias)
							{
								if (ua.bIsBuiltIn) sLogin = @"BUILTIN\" + ua.sAccountName;
							}

							sFilterLogin = sFilterLogin + sLogin + ",";
						}
						catch { } //continue 
					}//foreach
					// This strips the comma after the last login, so "a,b," becomes "a,b".
					sFilterLogin = sFilterLogin.TrimEnd(',');
					// Underscores in the filter mode's enum name become spaces, so a value named
					// Only_These would print as "Only These".
					sSettings = sSettings + "Filtered : (" + oFilter.eFilterMode.ToString().Replace("_", " ") + ") - " + sFilterLogin + "\n";
				}
				return sSettings.TrimEnd(',');
            }
            catch (Exception innerEx)
            {
				throw new Exception("An unexpected error was occured during ComposeSettingsLine.", innerEx);
			}
		}

		/// <summary>
		/// Parses "sid|type". For example "abc|3" gives sid "abc" and type 3, "abc" or "abc|" give
		/// type 0, and an entry with three or more parts leaves both defaults.
		/// </summary>
		public static void InitSidAndFilterType(string sidAndFilterTypePair,out string sid, out int iFilterType)
		{
			try
			{
				// Both outputs are set before any return, so every early exit hands back an empty
				// SID and type 0.
				sid = string.Empty;
				iFilterType = 0;

				if (string.IsNullOrEmpty(sidAndFilterTypePair))
					return;

				string[] sa = sidAndFilterTypePair.Split('|');
				if (sa == null)
					return;

				if (sa.Length == 1)
				{
					sid = sa[0].Trim();
					return;
				}
				else if (sa.Length == 2)
				{
					sid = sa[0].Trim();
					// A non-numeric type such as "abc|x" makes Convert.ToInt32 throw. The
					// exception is wrapped and rethrown to the caller.
					if (!string.IsNullOrEmpty(sa[1].Trim()))
						iFilterType = Convert.ToInt32(sa[1].Trim());
					return;
				}
			}
			catch (Exception innerEx)
			{
				throw new Exception("An unexpected error was occured during InitSidAndFilterType.", innerEx);
			}
		}
		#endregion
	}
	#endregion

	#region SecReportSMTPConfiguration 
	/// <summary>
	/// Holds mail server settings. The XmlElement names fix the element names used when this object
	/// is written to or read from XML.
	/// </summary>
	public class SecReportSMTPConfiguration
	{
		private string _sServerName;
		private string _sPort;
		private string _sUserName;
		private string _sEncPassword;
        private string _sSenderEmail;
        private string _sDomainName;
        private e_Priority _ePriority;

		/// <summary>
		/// XmlSerializer needs a public parameterless constructor to create this type while reading
		/// XML.
		/// </summary>
		public SecReportSMTPConfiguration()
		{ }

		[XmlElement("SMTPServerName")]
		public string sServerName
		{
			get { return _sServerName; }
			set { _sServerName = value;}
		}

		[XmlElement("SMTPPort")]
		public string sPort
		{
			// The port is kept as text, so the value is not checked as a number here.
			get { return _sPort; }
			set { _sPort = value; }
		}

		[XmlElement("UserName")]
		public string sUserName
		{
			get { return _sUserName; }
			set { _sUserName = value; }
		}

		/// <summary>
		/// The stored string goes to the EncryptedPassword element exactly as assigned. No
		/// encryption or decryption is done in this class.
		/// </summary>
		[XmlElement("EncryptedPassword")]
		public string sEncPassword
		{
			get { return _sEncPassword; }
			set { _sEncPassword = value; }
		}

        [XmlElement("SenderEmail")]
        public string sSenderEmail
        {
            get { return _sSenderEmail; }
            set { _sSenderEmail = value; }
        }

        [XmlElement("DomainName")]
        public string sDomainName
        {
            get { return _sDomainName; }
            set { _sDomainName = value; }
        }

        [XmlElement("Priority")]
        public e_Priority ePriority
        {
            get { return _ePriority; }
            set { _ePriority = value; }
        }
    }
    #endregion
}
