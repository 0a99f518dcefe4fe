/*
 * Wraps a directory object that has a security identifier and reports which groups it belongs to.
 * Each constructor either takes an already resolved dsUnknownAccount or builds one from the
 * DirectoryEntry held by the base class, and that account backs oSID and sSID. Group membership is
 * read in two ways: through the computed tokenGroups attribute, which holds binary SIDs including
 * nested groups, or through memberOf, which holds distinguished names of direct groups that are
 * each opened to read their SID. The abstract subclass adds enabling, disabling and timestamp
 * reads against a flags attribute named by each derived type.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Security.Principal;
using System.Collections;
using System.Security.AccessControl;
using CalnoRix.General;
using CalnoRix.DS.AD;
using CalnoRix.DS.Cache;

namespace CalnoRix.DS
{
	public class dsSecurableObject : dsBaseObject
	{
		string _SID;
		/// <summary>
		/// Supplies the SID for oSID and sSID; a constructor that cannot build it throws a wrapped
		/// exception, so a constructed object normally carries one.
		/// </summary>
		dsUnknownAccount _oUnknownAccount;

		#region Constructors
		/// <summary>
		/// Uses an account resolved elsewhere, so no directory lookup for the SID happens in this
		/// constructor.
		/// </summary>
		protected dsSecurableObject(e_ADType eObjecType, dsUnknownAccount oUKA)
			: base(eObjecType, oUKA)
		{
			_SID = null;
			_oUnknownAccount = null;

			_oUnknownAccount = oUKA;
		}

		protected dsSecurableObject(e_ADType eObjectType, DirectoryEntry oDE)
			: base(eObjectType, oDE)
		{
			_SID = null;
			_oUnknownAccount = null;

			// This check runs only after the base constructor has already been given oDE.
			if (oDE == null)
				throw new Exception("DirectoryEntry is null");

			try
			{
				// Reads the SID through the entry the base class holds; failures are rewrapped
				// with the AD type and path so the caller can tell which object failed.
				_oUnknownAccount = new dsUnknownAccount(this.oDE);
			}
			catch (Exception e)
			{
				throw new Exception("Cannot retrieve the Object SID for ADType =" + eObjectType.ToString() + " Path=" + oDE.Path, e);
			}
		}

		/// <summary>
		/// The base class locates the object by searching from oDE with sFilter in oScope, and the
		/// SID is then read from the entry it found.
		/// </summary>
		protected dsSecurableObject(e_ADType eObjectType, DirectoryEntry oDE, String sFilter, SearchScope oScope)
			: base(eObjectType, oDE, sFilter, oScope)
		{
			_SID = null;
			_oUnknownAccount = null;

			try
			{
				_oUnknownAccount = new dsUnknownAccount(this.oDE);
			}
			catch (Exception e)
			{
				throw new Exception("Cannot retrieve the Object SID for Path=" + oDE.Path + " OriginalFilter= " + sFilter + " Scope= " + oScope.ToString(), e);
			}
		}

		protected dsSecurableObject(e_ADType eObjectType, String sLDAPString)
			: base(eObjectType, sLDAPString)
		{
			_SID = null;
			_oUnknownAccount = null;

			try
			{
				_oUnknownAccount = new dsUnknownAccount(oDE);
			}
			catch (Exception e)
			{
				throw new Exception("Cannot retrieve the Object SID" + sLDAPString, e);
			}
		}

		protected dsSecurableObject(e_ADType eObjectType, dsDomain oDom, String sDN)
			: base(eObjectType, sDN, oDom)
		{
			_SID = null;
			_oUnknownAccount = null;

			try
			{
				_oUnknownAccount = new dsUnknownAccount(oDE);
			}
			catch (Exception e)
			{
				throw new Exception("Cannot retrieve the Object SID in Domain=" + oDom.sDNSName + " for DN=" + sDN, e);
			}
		}
		#endregion //Constructors

		#region public methods

		/// <summary>
		/// Compares the exact string form of each token group SID, so case matters here, unlike the
		/// two-argument overload, and nested groups count as members.
		/// </summary>
		public bool IsBelongToGroup(String GroupSID)
		{
			foreach (Object oSID in arlTokenGroups)
			{
				if (oSID != null && oSID.ToString() == GroupSID)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns the account set at construction; the cache is consulted only when the field is
		/// null.
		/// </summary>
		public dsUnknownAccount ToUnknownAccount()
		{
			if (_oUnknownAccount == null)
			{
				_oUnknownAccount = dsCache.UnkownAccountsCache.GetAccount(new SecurityIdentifier(sSID));
			}

			return _oUnknownAccount;
		}

		#endregion //public methods

		#region public properties
		/// <summary>
		/// tokenGroups is a constructed attribute that is computed only when requested, which is
		/// why it is refreshed explicitly before reading; a single unparsable value aborts the
		/// whole list with a wrapped exception.
		/// </summary>
		public ArrayList arlTokenGroups
		{
			get
			{

				try
				{
					ArrayList arlSids = new ArrayList();

					oDE.RefreshCache(new string[] { "tokenGroups" });

					PropertyValueCollection oTokenGroups = null;

					oTokenGroups = oDE.Properties["tokenGroups"];

					if (oTokenGroups == null)
					{
						return null;
					}
					else
					{
						foreach (object oSID in oTokenGroups)
						{
							// Each value is a binary SID, parsed from offset 0.
							byte[] b = (byte[])oSID;
							SecurityIdentifier oID = new SecurityIdentifier(b, 0);
							arlSids.Add(oID);
						}

						return arlSids;
					}
				}
				catch (Exception e)
				{
					throw new Exception("Cannot retrieve arlTokenGroups from Path=" + oDE.Path, e);
				}
			}

		}

		public string sSAMAccountName
		{
			get
			{
				// Convert.ToString turns a missing value into an empty string rather than null.
				String sVal = Convert.ToString(GetADProp("sAMAccountName"));
				return sVal;
			}
			set
			{
				this.SetProperty(value, "sAMAccountName");
			}
		}


		public SecurityIdentifier oSID
		{
			get
			{
				SecurityIdentifier oID = _oUnknownAccount.oSID;
				return oID;
			}
		}

		public String sSID
		{
			get
			{
				// Yields the S-1-... string form that the membership checks compare against.
				String sID = oSID.ToString();
				return sID;
			}
		}

		public dsUnknownAccount oUnknownAccount
		{
			get
			{
				dsUnknownAccount oUKA = _oUnknownAccount;
				return oUKA;
			}
		}

		#region tokenGroup list builders

		#region directtokengroups sids list
		/// <summary>
		/// Reads the same attribute as arlTokenGroups, but a value that fails to parse as a SID is
		/// reported through FireNonCriticalErrorEvent and skipped; a value that is not a byte array
		/// fails the cast outside the inner try and aborts the whole list.
		/// </summary>
		public List<SecurityIdentifier> lstTokenGroupsSIDS
		{
			get
			{
				List<SecurityIdentifier> lstSIDS = new List<SecurityIdentifier>();
				try
				{
					oDE.RefreshCache(new string[] { "tokenGroups" });

					PropertyValueCollection oTokenGroups = null;

					oTokenGroups = oDE.Properties["tokenGroups"];

					if (oTokenGroups != null)
					{
						foreach (object oSID in oTokenGroups)
						{
							byte[] b = (byte[])oSID;

							try
							{
								SecurityIdentifier oID = new SecurityIdentifier(b, 0);
								lstSIDS.Add(oID);
							}
							catch (Exception iE)
							{
								FireNonCriticalErrorEvent(new Exception("Cannot retrieve a specific sSID", iE));
							}
						}
					}

					return lstSIDS;
				}
				catch (Exception e)
				{
					throw new Exception("Cannot retrieve lstTokenGroupsSIDS", e);
				}
			}
		}

		#endregion directMemberOf SIDS list

		#region memberOf sids list

		/// <summary>
		/// memberOf holds only directly assigned groups, as distinguished names, so each one costs
		/// a separate bind to read its SID.
		/// </summary>
		public List<SecurityIdentifier> lstMemberOfGroupsSIDS
		{
			get
			{
				List<SecurityIdentifier> lstSIDS = new List<SecurityIdentifier>();
				try
				{
					oDE.RefreshCache(new string[] { "memberOf" });

					PropertyValueCollection oMemberOfGroups = null;

					oMemberOfGroups = oDE.Properties["memberOf"];

					if (oMemberOfGroups != null)
					{
						foreach (String sGroupDNPath in oMemberOfGroups)
						{
							try
							{
								String sDomFQDN = dsDomain.GetDomainFQDNFromPath(sGroupDNPath);
								// A '/' inside a DN has to be escaped as '\/' before it is placed
								// in an LDAP path, or the path would be split at that point. Each
								// group is opened through its own domain's prefix.
								dsGroup oGroup = new dsGroup(new DirectoryEntry(dsCache.Domains.GetDomain(sDomFQDN).sDomainLDAPPrefix + sGroupDNPath.Replace("/", "\\/")));
								// A failure for one group, such as an unknown domain, a failed
								// bind or a missing SID, is reported and that group is left out.
								lstSIDS.Add(oGroup.oSID);
							}
							catch (Exception iE)
							{
								FireNonCriticalErrorEvent(new Exception("Cannot retrieve a specific sSID", iE));
							}
						}

					}

					return lstSIDS;
				}
				catch (Exception e)
				{
					throw new Exception("Cannot retrieve lstMemberOfGroups", e);
				}
			}

		}
		#endregion memberOf sids list

		#region directToken group list

		/// <summary>
		/// Builds one dsGroup per token group SID; a group that cannot be built is reported and
		/// skipped, so the result may be shorter than lstTokenGroupsSIDS.
		/// </summary>
		public List<dsGroup> lstTokenGroups
		{
			get
			{
				List<dsGroup> lstGrps = new List<dsGroup>();
				try
				{
					foreach (SecurityIdentifier oID in lstTokenGroupsSIDS)
					{
						try
						{
							lstGrps.Add(new dsGroup(oID));
						}
						catch (Exception iE)
						{
							FireNonCriticalErrorEvent(new Exception("Cannot build dsGroup instance for SID=" + oID.ToString(), iE));
						}
					}

					return lstGrps;
				}
				catch (Exception e)
				{
					throw new Exception("Cannot retrieve lstTokenGroups from " + this.ToString(), e);
				}
			}
		}
		#endregion directMemberOfGroups list

		#region MemberOfGroups list
		/// <summary>
		/// Unlike lstTokenGroups, a single dsGroup that cannot be built aborts the whole list with
		/// a wrapped exception.
		/// </summary>
		public List<dsGroup> lstMemberOfGroups
		{
			get
			{
				List<dsGroup> lstGrps = new List<dsGroup>();
				try
				{
					foreach (SecurityIdentifier oID in lstMemberOfGroupsSIDS)
					{
						lstGrps.Add(new dsGroup(oID));
					}

					return lstGrps;
				}
				catch (Exception e)
				{
					throw new Exception("Cannot retrieve lstMemberOfGroups from " + this.ToString(), e);
				}
			}
		}
		#endregion MemberOfGroups list list

		#region IsBelongToGroup(String GroupSID,bool directMembershipOnly)
		/// <summary>
		/// True checks only direct memberOf groups, false checks tokenGroups, which includes
		/// nesting; both sides are lower-cased before comparing.
		/// </summary>
		public bool IsBelongToGroup(String GroupSID, bool bDirectMembership)
		{
			List<SecurityIdentifier> lstGroupsSids;

			if (bDirectMembership == true)
				lstGroupsSids = lstMemberOfGroupsSIDS;
			else
				lstGroupsSids = lstTokenGroupsSIDS;

			foreach (SecurityIdentifier iSID in lstGroupsSids)
			{
				if (iSID != null && iSID.ToString().ToLower() == GroupSID.ToLower())
				{
					return true;
				}
			}

			return false;
		}
		#endregion IsBelongToGroup(String GroupSID,bool directMembershipOnly)

		#endregion tokenGroup list builders

		#endregion public properties
	}

	/// <summary>
	/// Adds account state handling on top of the SID and group support, reading and writing the
	/// flags attribute whose name each derived type supplies.
	/// </summary>
	public abstract class dsAuthenticatableAccount : dsSecurableObject
	{
		#region Constructors
		protected dsAuthenticatableAccount(e_ADType eObjecType, dsUnknownAccount oUKA)
			: base(eObjecType, oUKA)
		{

		}

		protected dsAuthenticatableAccount(e_ADType eObjectType, DirectoryEntry oDE)
			: base(eObjectType, oDE)
		{
		}

		protected dsAuthenticatableAccount(e_ADType eObjectType, DirectoryEntry oDE, String sFilter, SearchScope oScope)
			: base(eObjectType, oDE, sFilter, oScope)
		{

		}

		protected dsAuthenticatableAccount(e_ADType eObjectType, String sLDAPString)
			: base(eObjectType, sLDAPString)
		{

		}

		protected dsAuthenticatableAccount(e_ADType eObjectType, dsDomain oDom, String sDN)
			: base(eObjectType, oDom, sDN)
		{

		}
		#endregion //Constructors

		/// <summary>
		/// Name of the attribute holding the AdsAccountFlags bits; every method below reads or
		/// writes it.
		/// </summary>
		protected abstract String _sAccountControlPropertyString { get; }

		/// <summary>
		/// Lists the possible authentication account statuses
		/// </summary>
		public enum e_AccountStatus
		{
			ACCOUNT_ENABLED = (int)0,
			ACCOUNT_DISABLED = (int)1,
			ACCOUNT_SAME_AS_SOURCE = (int)2
		}

		public void DisableAccount()
		{
			try
			{
				// Setting the bit with OR keeps all other flags: 0x0200 (512) becomes 0x0202
				// (514); CommitChanges then writes the value back to the directory.
				int iFlags = (int)oDE.Properties[_sAccountControlPropertyString].Value;
				oDE.Properties[_sAccountControlPropertyString].Value = iFlags | (int)AdsAccountFlags.AccountDisabled;
				oDE.CommitChanges();
			}
			catch (Exception e)
			{
				throw new Exception("Cannot Disable the account " + this.ToString(), e);
			}

		}

		public void EnableAccount()
		{
			try
			{
				AdsAccountFlags iFlags = (AdsAccountFlags)oDE.Properties[_sAccountControlPropertyString].Value;
				// AND with the inverted bit clears only AccountDisabled: 514 becomes 512, and an
				// account that is already enabled keeps its value unchanged.
				oDE.Properties[_sAccountControlPropertyString].Value = iFlags & ~AdsAccountFlags.AccountDisabled;
				oDE.CommitChanges();
			}
			catch (Exception e)
			{
				throw new Exception("Cannot Enable the account " + this.ToString(), e);
			}
		}

		/// <summary>
		/// Reads the value already loaded on the entry without refreshing it first, so it reflects
		/// what this instance last loaded or committed.
		/// </summary>
		public bool IsEnabled
		{
			get
			{

				try
				{
					if (oDE == null)
						throw new Exception("No User is associated to this dsUser");

					AdsAccountFlags iFlags = (AdsAccountFlags)oDE.Properties[_sAccountControlPropertyString].Value;
					// With 514 the AccountDisabled bit is set, so the result is false; with 512 it
					// is true.
					return !((iFlags & AdsAccountFlags.AccountDisabled) == AdsAccountFlags.AccountDisabled);
				}
				catch (Exception e)
				{
					throw new Exception("Cannot retrieve IsEnabled for account:" + oDE.Path, e);
				}
			}
		}

		public DateTime LastLockoutTime
		{
			get
			{
				try
				{
					// Reloads the entry so that the value read below is current rather than one
					// cached earlier.
					oDE.RefreshCache();

					// The raw value is converted through sxLargeInteger's explicit DateTime
					// conversion.
					return (DateTime)new sxLargeInteger(oDE.Properties["lockouttime"].Value);
				}
				catch (Exception e)
				{
					throw new Exception("Cannot get LastLockoutTime for " + this.ToString(), e);
				}
			}
		}

		public DateTime LastLogonTimeStamp
		{
			get
			{
				try
				{
					oDE.RefreshCache();

					return (DateTime)new sxLargeInteger(oDE.Properties["lastlogontimestamp"].Value);
				}
				catch (Exception e)
				{
					throw new Exception("Cannot get LastLogonTimeStamp for " + this.ToString(), e);
				}

			}
		}


		/// <summary>
		/// Bit values combined with OR and tested with AND; DisableAccount, EnableAccount and
		/// IsEnabled touch only AccountDisabled.
		/// </summary>
		[Flags]
		public enum AdsAccountFlags
		{
			Script = (int)0x0001,
			AccountDisabled = (int)0x0002,
			HomeDirectoryRequired = (int)0x0008,
			AccountLockedOut = (int)0x0010,
			PasswordNotRequired = (int)0x0020,
			PasswordCannotChange = (int)0x0040,
			EncryptedTextPasswordAllowed = (int)0x0080,
			TempDuplicateAccount = (int)0x0100,
			NormalAccount = (int)0x0200,
			InterDomainTrustAccount = (int)0x0800,
			WorkstationTrustAccount = (int)0x1000,
			ServerTrustAccount = (int)0x2000,
			PasswordDoesNotExpire = (int)0x10000,
			MnsLogonAccount = (int)0x20000,
			SmartCardRequired = (int)0x40000,
			TrustedForDelegation = (int)0x80000,
			AccountNotDelegated = (int)0x100000,
			UseDesKeyOnly = (int)0x200000,
			DontRequirePreauth = (int)0x400000,
			PasswordExpired = (int)0x800000,
			TrustedToAuthenticateForDelegation = (int)0x1000000,
			NoAuthDataRequired = (int)0x2000000
		}
	}
}
