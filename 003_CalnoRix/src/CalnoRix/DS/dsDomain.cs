using System;
using System.Collections.Generic;
using System.DirectoryServices.ActiveDirectory;
using System.DirectoryServices;

// API
using DOMAIN_CONTROLLER_INFO = CalnoRix.API.DomainLister.DOMAIN_CONTROLLER_INFO;
using DS_DOMAIN_TRUSTS = CalnoRix.API.DomainLister.DS_DOMAIN_TRUSTS;

// API
using SID = CalnoRix.API.apiSid2Name2Sid;

// AD
using ActiveDs;

// Security
using System.Security.Principal;

using System.Runtime.CompilerServices;

namespace CalnoRix.DS
{
	/// <summary>
	/// Wrapper for all CalnoRix AD domain operations - it basically means that you are dealing with handy CalnoRix AD Domain object 
	/// which has all appropriate information\actions needed by CalnoRix AD Manager 
	/// You can for example use sDNSName\sNETBIOSName properties for domain DNS\NetBIOS names and not bother any Windows API
	/// </summary>
	public class dsDomain : dsBaseObject
	{
		/// <summary>
		/// FQDN form of this domain
		/// </summary>
		private string _sDNSName;

		/// <summary>
		/// NetBIOS name of this domain
		/// </summary>
		private string _sNETBIOSName;

		/// <summary>
		/// AD SID of this domain
		/// </summary>
		private SecurityIdentifier _oSID;

		/// <summary>
		/// Domain object that holds all important domain information
		/// </summary>
		private Domain _oDomain;

		/// <summary>
		/// Set to the Domain Mode - valied only if _oDomain is set
		/// </summary>
		private DomainMode? _eDomainMode;

		/// <summary>
		/// Holds Forest object - can be accessed only if the forest is ACCESSIBLE (DOMAINS ARE TRUSTED one to another)
		/// </summary>
		private Forest _oForest;

		/// <summary>
		/// Holds closest DCInfo data for this domain
		/// </summary>
		private DOMAIN_CONTROLLER_INFO _oClosestDCInfo;

		/// <summary>
		/// Cached schema connection string of this domain
		/// </summary>
		private string sForestLDAPSuffixString;

		/// <summary>
		/// Default Naming Context for this domain
		/// </summary>
		private string _sDefaultNamingContext;

		/// <summary>
		/// Indicates that we need to refresh the DirectoryEntry as the domain is Moved
		/// </summary>
		private bool _bDERefreshNeeded = false;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal dsDomain(DS_DOMAIN_TRUSTS oDomInfo)
			: base(e_ADType.Domain)
		{
			_oSID = null;
			_oDomain = null;
			_eDomainMode = null;
			// Left null so no forest lookup happens during construction; GetForestObject resolves
			// it on first use.
			_oForest = null; // Dont just query this since domain might be not trusted...
			// An empty DOMAIN_CONTROLLER_INFO has no DomainName, which makes oClosestDC resolve
			// the controller on first read.
			_oClosestDCInfo = new DOMAIN_CONTROLLER_INFO();

			try
			{
				_sDNSName = oDomInfo.DnsDomainName;
				_sNETBIOSName = oDomInfo.NetbiosDomainName;

                // The first lookup passes only the NetBIOS name; if it throws, the lookup is
                // retried with the DNS name as the second argument, and a failure there reaches
                // the outer catch.
                try
                {
                    _oSID = SID.GetSID(_sNETBIOSName, null).oSID;
                }
                catch 
                {
                    _oSID = SID.GetSID(_sNETBIOSName, _sDNSName).oSID;
                }
			}
			catch (Exception theException)
			{
                throw new Exception(CalnoRix_CL.Settings._Messages.sPNmTRBan(68716) + oDomInfo.NetbiosDomainName + CalnoRix_CL.Settings._Messages.sPNmTRBan(68808), theException);
			}
		}

		#region Properties 

		/// <summary>
		/// Gets DNS name of this domain
		/// </summary>
		public string DomainName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _sDNSName;
			}
		}
		
		/// <summary>
		/// Returns DNS Name of the domain
		/// </summary>
		public string sDNSName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _sDNSName;
			}
		}

		/// <summary>
		/// Gets NETBIOS Name of the domain
		/// </summary>
		public string sNETBIOSName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _sNETBIOSName;
			}
		}

		/// <summary>
		/// SID of this domain
		/// </summary>
		public SecurityIdentifier oSID
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _oSID;
			}
		}

		/// <summary>
		/// Proper domain object that holds all specific domain information
		/// </summary>
		public Domain oDomain
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (GetDomainObject());
			}
		}

		/// <summary>
		/// Domain mode of this domain
		/// </summary>
		public DomainMode eDomainMode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (GetDomainMode());
			}
		}

		/// <summary>
		/// Gets DC Info object for closest DC in this domain
		/// </summary>
		public DOMAIN_CONTROLLER_INFO oClosestDC
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				try
				{
					/// Ofter online domain is detected, need to re-resolve closest DC
					if (string.IsNullOrEmpty(_oClosestDCInfo.DomainName))
					{
						_oClosestDCInfo = CalnoRix.API.DomainLister.GetDCInfo(_sDNSName);
					}

					return _oClosestDCInfo;
				}
				catch (Exception theException)
				{
					throw new Exception(CalnoRix_CL.Settings._Messages.sPNmTRBan(69862) + _sDNSName + CalnoRix_CL.Settings._Messages.sPNmTRBan(70004), theException);
				}
			}
		}

		/// <summary>
		/// Proper forest object that holds forest specific information
		/// </summary>
		public Forest oForest
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (GetForestObject());
			}
		}

		/// <summary>
		/// Returns Directory access object for this domain - throws exceptions if not able to create 
		/// </summary>
		public override DirectoryEntry oDE
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// The cached entry is rebuilt when none exists yet or when the previous one was
				// disposed, which _oDE_Disposed signals by setting _bDERefreshNeeded.
				if (_oDE == null || _bDERefreshNeeded == true)
				{
					// The flag is cleared only after the new entry is built; if GetDirectoryEntry
					// throws, the flag stays set and the next call tries again.

					// The handler is detached from the old entry first so a later dispose of that
					// stale object cannot flag the new entry for refresh.
					if (_oDE != null)
						_oDE.Disposed -= new EventHandler(_oDE_Disposed);

					_oDE = (GetDomainObject().GetDirectoryEntry());
					_oDE.Disposed += new EventHandler(_oDE_Disposed);
					_bDERefreshNeeded = false;
				}

				return _oDE;
			}
		}

		/// <summary>
		/// LDAP path \DNSName of the forest that this domain belong
		/// </summary>
		public string sForestLDAPSuffix
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				try
				{
					using (
					DirectoryEntry rootEntry = GetForestObject().RootDomain.GetDirectoryEntry())
					{
						// Only the first value of the attribute is used; a missing value throws
						// and is wrapped below.
						return rootEntry.Properties[CalnoRix_CL.Settings._Messages.sPNmTRBan(70010)][0].ToString();
					}
				}
				catch (Exception theException)
				{
                    throw new Exception(CalnoRix_CL.Settings._Messages.sPNmTRBan(70048), theException);
				}
			}
		}

		/// <summary>
		/// LDAP path \DNSName of the domain
		/// </summary>
		public string sDomainLDAPSuffix
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				try
				{
                    // Uses the cached oDE, so this read can trigger a domain lookup and bind on
                    // first use.
                    return oDE.Properties[CalnoRix_CL.Settings._Messages.sPNmTRBan(70158)][0].ToString();
				}
				catch (Exception theException)
				{
                    throw new Exception(CalnoRix_CL.Settings._Messages.sPNmTRBan(70196), theException);
				}
			}
		}

		/// <summary>
		/// Returns LDAP prefix string built from the domain DNS name
		/// </summary>
		public string sDomainLDAPPrefix
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
                string __oWantedValue = CalnoRix_CL.Settings._Messages.sPNmTRBan(70306) + _sDNSName + CalnoRix_CL.Settings._Messages.sPNmTRBan(70324);
				return __oWantedValue;
			}
		}

		/// <summary>
		/// Returns LDAP string built from the domain DNS name as used to bind to domain
		/// </summary>
		public string sDomainLDAPString
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
                string __oWantedValue = CalnoRix_CL.Settings._Messages.sPNmTRBan(70330) + _sDNSName + CalnoRix_CL.Settings._Messages.sPNmTRBan(70348);
				return __oWantedValue;
			}
		}

		/// <summary>
		/// Returns String that can be used to bind to GC of this domain
		/// </summary>
		public string sGCConnectionString
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				try
				{
					// Controllers in the local computer's site are tried first, so the first
					// global catalog found there wins over any other in the domain.
					ActiveDirectorySite theSite = ActiveDirectorySite.GetComputerSite();
					foreach (DomainController thisDC in GetDomainObject().FindAllDomainControllers(theSite.Name))
					{
						if (thisDC.IsGlobalCatalog())
						{
                            return CalnoRix_CL.Settings._Messages.sPNmTRBan(70354) + thisDC.Name + CalnoRix_CL.Settings._Messages.sPNmTRBan(70368);
						}
					}

					// Falls back to every controller in the domain when the local site has no
					// global catalog.
					foreach (DomainController thisDC in GetDomainObject().FindAllDomainControllers())
					{
						if (thisDC.IsGlobalCatalog())
						{
                            return CalnoRix_CL.Settings._Messages.sPNmTRBan(70374) + thisDC.Name + CalnoRix_CL.Settings._Messages.sPNmTRBan(70388);
						}
					}

                    // This exception is raised inside the try, so callers always see it wrapped in
                    // the outer exception.
                    throw new Exception(CalnoRix_CL.Settings._Messages.sPNmTRBan(70394) + _sDNSName + CalnoRix_CL.Settings._Messages.sPNmTRBan(70458));
				}
				catch (Exception theException)
				{
                    throw new Exception(CalnoRix_CL.Settings._Messages.sPNmTRBan(70466), theException);
				}
			}
		}

        /// <summary>
        /// Return all change password\reset possword on login accouns that are going to expire in the specified time range
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<dsUser> NearlyExpiredAccounts(DateTime dtExpiredFrom, DateTime dtExpireUntil)
        {
            DirectorySearcher theSearcher = null;
            SearchResultCollection theResults = null;

            try
            {
                List<dsUser> resultUsers = new List<dsUser>();

                // The window is widened by one day on each side, so dtExpiredFrom 10 March to
                // dtExpireUntil 20 March queries 9 March to 21 March; callers that need exact
                // bounds must filter the returned users again.
                long iExpireFrom = dsHelper.DateTimeToLargeInt(dtExpiredFrom.Subtract(new TimeSpan(1, 0, 0, 0)));
                long iExpireUntil = dsHelper.DateTimeToLargeInt(dtExpireUntil.AddDays(1));

                string sFilter = CalnoRix_CL.Settings._Messages.sPNmTRBan(70580) + iExpireUntil + CalnoRix_CL.Settings._Messages.sPNmTRBan(70704) + iExpireFrom + CalnoRix_CL.Settings._Messages.sPNmTRBan(70744);

                theSearcher = new DirectorySearcher(
                                                 oDE,
                                                 sFilter,
                                                 new string[] 
												{
                                                    CalnoRix_CL.Settings._Messages.sPNmTRBan(70790)
												},
                                                 SearchScope.Subtree);

                // THIS IS MANDATORY FOR ADPAGING SINCE WE OWN THE SEARCH
                theSearcher.PageSize = 1000;

                theResults = theSearcher.FindAll();
                // An empty search gives an empty list below; null is returned only if FindAll
                // returns null.
                if (theResults == null)
                {
                    return null;
                }

                foreach (SearchResult thisResult in theResults)
                {
                    resultUsers.Add(new dsUser(thisResult.GetDirectoryEntry()));
                }

                return resultUsers;

            }
            catch (Exception theException)
            {
                throw new Exception(CalnoRix_CL.Settings._Messages.sPNmTRBan(70828), theException);
            }
            finally
            {
                // Disposing the searcher and result collection here also runs when a dsUser
                // constructor throws mid-loop.
                if (theSearcher != null)
                    theSearcher.Dispose();
                if (theResults != null)
                    theResults.Dispose();
            }
        }

		/// <summary>
		/// Returns all dsOU objects that are direct in this domain's naming context
		/// </summary>
		public List<dsOU> arrChildContainers
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				DirectorySearcher theSearcher = null;
				SearchResultCollection theResults = null;

				try
				{
					theSearcher = new DirectorySearcher(
						oDE,
                        CalnoRix_CL.Settings._Messages.sPNmTRBan(70976),
						new string[] 
							{
                                CalnoRix_CL.Settings._Messages.sPNmTRBan(71096)
							},
						SearchScope.OneLevel);

					theResults = theSearcher.FindAll();

					List<dsOU> theContainer = new List<dsOU>();
					foreach (SearchResult thisResult in theResults)
					{
						theContainer.Add(new dsOU(thisResult.GetDirectoryEntry()));
					}

					return theContainer;
				}
				catch (Exception theException)
				{
                    throw new Exception(CalnoRix_CL.Settings._Messages.sPNmTRBan(71108) + _sDNSName + CalnoRix_CL.Settings._Messages.sPNmTRBan(71240), theException);
				}
				finally
				{
					if (theSearcher != null)
						theSearcher.Dispose();
					if (theResults != null)
						theResults.Dispose();
				}
			}
		}

		/// <summary>
		/// Gets all users in this domain even if in sub-domains-containers in flat list 
		/// </summary>
		public List<dsUser> FlatUserObjectList
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// This local entry shadows the oDE property and is disposed in finally; the
				// SearchResult entries handed to dsUser are separate objects.
				DirectoryEntry oDE = null;
				DirectorySearcher theMemberDomain = null;
				SearchResultCollection members = null;

				try
				{
					// Binds directly to the default naming context instead of reusing the cached
					// oDE, so this search does not depend on the cached entry.
					oDE = new DirectoryEntry(sDomainLDAPString + DefaultNamingContext);

					theMemberDomain = new DirectorySearcher(
						oDE,
                        CalnoRix_CL.Settings._Messages.sPNmTRBan(71248),
                        new string[] { CalnoRix_CL.Settings._Messages.sPNmTRBan(71340) }
                    );

                    // THIS IS MANDATORY FOR ADPAGING SINCE WE OWN THE SEARCH
                    theMemberDomain.PageSize = 1000;

					members = theMemberDomain.FindAll();
					List<dsUser> all = new List<dsUser>();

					foreach (SearchResult thisMember in members)
					{
                        all.Add(new dsUser(thisMember.GetDirectoryEntry()));
					}

					return all;
				}
				catch (Exception theException)
				{
                    throw new Exception(CalnoRix_CL.Settings._Messages.sPNmTRBan(71372) + _sDNSName + CalnoRix_CL.Settings._Messages.sPNmTRBan(71468), theException);
				}
				finally
				{
					if (oDE != null)
						oDE.Dispose();
					if (theMemberDomain != null)
						theMemberDomain.Dispose();
					if (members != null)
						members.Dispose();
				}

			}
		}

		/// <summary>
		/// Gets all user\contact names in this domain even if in sub-domains-containers in flat list 
		/// Much faster than FlatUserObjectList 
		/// </summary>
		public List<string> FlatUserList
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				DirectoryEntry oDE = null;
				DirectorySearcher theMemberDomain = null;
				SearchResultCollection members = null;

				try
				{
					oDE = new DirectoryEntry(sDomainLDAPString + DefaultNamingContext);

					theMemberDomain = new DirectorySearcher(
						oDE,
                        CalnoRix_CL.Settings._Messages.sPNmTRBan(71474),
                        new string[] {CalnoRix_CL.Settings._Messages.sPNmTRBan(71566)}
                        );

                    // THIS IS MANDATORY FOR ADPAGING SINCE WE OWN THE SEARCH
                    theMemberDomain.PageSize = 1000;

					members = theMemberDomain.FindAll();
					List<string> all = new List<string>();

					foreach (SearchResult thisMember in members)
					{
						// Assumes every match carries the requested attribute; a result without it
						// throws, which fails the whole list.
						all.Add(thisMember.Properties[CalnoRix_CL.Settings._Messages.sPNmTRBan(71598)][0].ToString());
					}

					return all;
				}
				catch (Exception theException)
				{
                    throw new Exception(CalnoRix_CL.Settings._Messages.sPNmTRBan(71630) + _sDNSName + CalnoRix_CL.Settings._Messages.sPNmTRBan(71726), theException);
				}
				finally
				{
					if (oDE != null)
						oDE.Dispose();
					if (theMemberDomain != null)
						theMemberDomain.Dispose();
					if (members != null)
						members.Dispose();
				}
			}
		}

		/// <summary>
		/// Returns true if a specified DN (do NOT append LDAP path to DNSnameofdomain, provide only ou=..) object exists
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Exists(string sDN)
		{
			return (DirectoryEntry.Exists(sDomainLDAPString + sDN));
		}

		/// <summary>
		/// Returns names of computers in this domain, optionally including servers
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<string> GetComputers(bool bIncludeServers)
		{
			DirectorySearcher theSearcher = null;
			SearchResultCollection theResults = null;

			try
			{
				List<string> resultComputers = new List<string>();
				string sFilter = null;

				if (bIncludeServers)
					sFilter = CalnoRix_CL.Settings._Messages.sPNmTRBan(68814);
				else
					sFilter = CalnoRix_CL.Settings._Messages.sPNmTRBan(68868);

				theSearcher = new DirectorySearcher(
					oDE,
					sFilter,
					new string[] { CalnoRix_CL.Settings._Messages.sPNmTRBan(68976) },
					SearchScope.Subtree);

				// THIS IS MANDATORY FOR ADPAGING SINCE WE OWN THE SEARCH
				theSearcher.PageSize = 1000;

				theResults = theSearcher.FindAll();

				foreach (SearchResult thisResult in theResults)
				{
					// Results without the attribute or with a null first value are skipped, not
					// reported as errors.
					if (thisResult != null &&
						thisResult.Properties != null &&
						thisResult.Properties[CalnoRix_CL.Settings._Messages.sPNmTRBan(69008)] != null &&
						thisResult.Properties[CalnoRix_CL.Settings._Messages.sPNmTRBan(69040)][0] != null)
					{
						// Names are upper-cased so callers can compare them without regard to
						// case.
						resultComputers.Add(thisResult.Properties[CalnoRix_CL.Settings._Messages.sPNmTRBan(69072)][0].ToString().ToUpper());
					}
				}

				return resultComputers;
			}
			catch (Exception theException)
			{
				throw new Exception(CalnoRix_CL.Settings._Messages.sPNmTRBan(69104) + ToString() + CalnoRix_CL.Settings._Messages.sPNmTRBan(69236), theException);
			}
			finally
			{
				if (theSearcher != null)
					theSearcher.Dispose();
				if (theResults != null)
					theResults.Dispose();
			}
		}

		/// <summary>
		/// Returns DirectoryEntry bound to the configuration partition of the forest
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DirectoryEntry GetConfigPartition()
		{
			try
			{
				// The caller owns the returned DirectoryEntry and must dispose it.
				string sConfigurationNC = "";

				using (DirectoryEntry rootEntry = oForest.RootDomain.GetDirectoryEntry())
				{
					sConfigurationNC = rootEntry.Properties[CalnoRix_CL.Settings._Messages.sPNmTRBan(69244)].Value.ToString();
				}

				// The path targets the configuration naming context of the forest root through
				// this domain's DNS name.
				string sConfigPath = CalnoRix_CL.Settings._Messages.sPNmTRBan(69282) + sDNSName + CalnoRix_CL.Settings._Messages.sPNmTRBan(69300) + sConfigurationNC;

				return new DirectoryEntry(sConfigPath);
			}
			catch (Exception theException)
			{
				throw new Exception(CalnoRix_CL.Settings._Messages.sPNmTRBan(69340), theException);
			}
		}

		/// <summary>
		/// Returns names of all objects in this domain that match the given LDAP filter
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<string> GetObjectsNames(string sFilter)
		{
			DirectorySearcher theSearcher = null;
			SearchResultCollection theResults = null;

			try
			{
				List<string> resultNames = new List<string>();

				theSearcher = new DirectorySearcher(
					oDE,
					sFilter,
					new string[] { CalnoRix_CL.Settings._Messages.sPNmTRBan(69454) },
					SearchScope.Subtree);

				// THIS IS MANDATORY FOR ADPAGING SINCE WE OWN THE SEARCH
				theSearcher.PageSize = 1000;

				theResults = theSearcher.FindAll();

				foreach (SearchResult thisResult in theResults)
				{
					if (thisResult != null &&
						thisResult.Properties != null &&
						thisResult.Properties[CalnoRix_CL.Settings._Messages.sPNmTRBan(69466)] != null &&
						thisResult.Properties[CalnoRix_CL.Settings._Messages.sPNmTRBan(69478)][0] != null)
					{
						resultNames.Add(thisResult.Properties[CalnoRix_CL.Settings._Messages.sPNmTRBan(69490)][0].ToString());
					}
				}

				return resultNames;
			}
			catch (Exception theException)
			{
				throw new Exception(
					CalnoRix_CL.Settings._Messages.sPNmTRBan(69502) + DomainName +
					CalnoRix_CL.Settings._Messages.sPNmTRBan(69640) + sFilter +
					CalnoRix_CL.Settings._Messages.sPNmTRBan(69666), theException);
			}
			finally
			{
				// Dispose failures are swallowed so they cannot replace the original exception or
				// a successful result.
				try
				{
					if (theSearcher != null)
						theSearcher.Dispose();
					if (theResults != null)
						theResults.Dispose();
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Returns DirectoryEntry for the given distinguished name in this domain
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DirectoryEntry GetDirectoryEntry(string sDistinguishedName)
		{
			try
			{
				// The constructor does not bind, so a bad DN surfaces only when the entry is first
				// used, not here.
				return new DirectoryEntry(sDomainLDAPString + sDistinguishedName);
			}
			catch (Exception theException)
			{
				throw new Exception(CalnoRix_CL.Settings._Messages.sPNmTRBan(69674) + sDNSName + CalnoRix_CL.Settings._Messages.sPNmTRBan(69798), theException);
			}
		}

		/// <summary>
		/// Returns a collection of dsComputer objects for all Computer objects in this domain
		/// </summary>
		public List<dsComputer> lstComputers
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				DirectoryEntry oDE = null;
				DirectorySearcher theMemberDomain = null;
				SearchResultCollection members = null;

				try
				{
					oDE = new DirectoryEntry(sDomainLDAPString + DefaultNamingContext);

					theMemberDomain = new DirectorySearcher(
						oDE,
                        CalnoRix_CL.Settings._Messages.sPNmTRBan(71732),
                        new string[] { CalnoRix_CL.Settings._Messages.sPNmTRBan(71786) }
					);
					// THIS IS MANDATORY FOR ADPAGING SINCE WE OWN THE SEARCH
					theMemberDomain.PageSize = 1000;
					members = theMemberDomain.FindAll();

					List<dsComputer> all = new List<dsComputer>();
					foreach (SearchResult thisMember in members)
					{
                        all.Add(new dsComputer(thisMember.GetDirectoryEntry()));
					}

					return all;
				}
				catch (Exception theException)
				{
                    throw new Exception(CalnoRix_CL.Settings._Messages.sPNmTRBan(71818) + _sDNSName + CalnoRix_CL.Settings._Messages.sPNmTRBan(71914), theException);
				}
				finally
				{
					if (oDE != null)
						oDE.Dispose();
					if (theMemberDomain != null)
						theMemberDomain.Dispose();
					if (members != null)
						members.Dispose();
				}
			}
		}

		/// <summary>
		/// Returns Schema Connection String for this domain
		/// </summary>
		public string sSchemaConnectionString
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				DirectoryEntry oSchemaDE = null;

				try
				{
					// The value is computed once per instance and reused; an empty result would
					// cause a new query on every read.
					if (string.IsNullOrEmpty(sForestLDAPSuffixString))
					{
						oSchemaDE = new DirectoryEntry(sDomainLDAPString + CalnoRix_CL.Settings._Messages.sPNmTRBan(71920));

						sForestLDAPSuffixString = sDomainLDAPString + oSchemaDE.Properties[CalnoRix_CL.Settings._Messages.sPNmTRBan(71938)].Value;
					}

					return sForestLDAPSuffixString;
				}
				catch (Exception theException)
				{
                    throw new Exception(CalnoRix_CL.Settings._Messages.sPNmTRBan(71980) + _sDNSName + CalnoRix_CL.Settings._Messages.sPNmTRBan(72096), theException);
				}
				finally
				{
					if (oSchemaDE != null)
						oSchemaDE.Dispose();
				}
			}
		}

		/// <summary>
		/// Returns Default Naming Context of this domain
		/// </summary>
		public string DefaultNamingContext
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				DirectoryEntry oRootDSE = null;

				try
				{
					// Cached per instance after the first successful read, so later reads make no
					// directory calls.
					if (string.IsNullOrEmpty(_sDefaultNamingContext))
					{
						oRootDSE = new DirectoryEntry(sDomainLDAPString + CalnoRix_CL.Settings._Messages.sPNmTRBan(72102));

						_sDefaultNamingContext = oRootDSE.Properties[CalnoRix_CL.Settings._Messages.sPNmTRBan(72120)].Value.ToString();
					}

					return _sDefaultNamingContext;
				}
				catch (Exception theException)
				{
                    throw new Exception(CalnoRix_CL.Settings._Messages.sPNmTRBan(72164) + _sDNSName + CalnoRix_CL.Settings._Messages.sPNmTRBan(72276), theException);
				}
				finally
				{
					if (oRootDSE != null)
						oRootDSE.Dispose();
				}
			}
		}

		/// <summary>
		/// Returns Maximum Password age as TimeSpan
		/// </summary>
		public TimeSpan MaxPasswordAge
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				IADsLargeInteger iInt;
				TimeSpan theSpan;
				try
				{
					iInt = (oDE.Properties[CalnoRix_CL.Settings._Messages.sPNmTRBan(72282)][0]) as IADsLargeInteger;
					if (iInt == null)
						throw new Exception(CalnoRix_CL.Settings._Messages.sPNmTRBan(72304));

					// Only LowPart is checked: a value whose low 32 bits are zero is treated as no
					// maximum age and mapped to TimeSpan.MaxValue.
					if (iInt.LowPart == 0)
						return TimeSpan.MaxValue;

					theSpan = dsHelper.LargeIntToTimeSpan(iInt);
					return theSpan;

				}
				catch (Exception theException)
				{
                    throw new Exception(CalnoRix_CL.Settings._Messages.sPNmTRBan(72430) + _sDNSName + CalnoRix_CL.Settings._Messages.sPNmTRBan(72582), theException);
				}
			}
		}

		/// <summary>
		/// Returns Account Lock-out duration
		/// </summary>
		public TimeSpan AccountLockoutDuration
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				IADsLargeInteger iInt;
				TimeSpan theSpan;
				try
				{
					iInt = (oDE.Properties[CalnoRix_CL.Settings._Messages.sPNmTRBan(72588)][0]) as IADsLargeInteger;
					if (iInt == null)
						throw new Exception(CalnoRix_CL.Settings._Messages.sPNmTRBan(72622));

					// Same LowPart test as MaxPasswordAge, but the zero case maps to
					// TimeSpan.MinValue here.
					if (iInt.LowPart == 0)
						return TimeSpan.MinValue;

					theSpan = dsHelper.LargeIntToTimeSpan(iInt);
					return theSpan;

				}
				catch (Exception theException)
				{
                    throw new Exception(CalnoRix_CL.Settings._Messages.sPNmTRBan(72764) + _sDNSName + CalnoRix_CL.Settings._Messages.sPNmTRBan(72932), theException);
				}
			}
		}

		/// <summary>
		/// Returns Account lock out threshold for this domain
		/// </summary>
		public int AccountLockoutThreshold
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object oValue;
				int iValue;

				try
				{
					oValue = oDE.Properties[CalnoRix_CL.Settings._Messages.sPNmTRBan(72938)].Value;

					// A missing attribute reads as a threshold of 0.
					if (oValue == null)
						iValue = 0;
					else
						iValue = Convert.ToInt16(oValue);

					return iValue;
				}
				catch (Exception theException)
				{
                    throw new Exception(CalnoRix_CL.Settings._Messages.sPNmTRBan(72974) + _sDNSName + CalnoRix_CL.Settings._Messages.sPNmTRBan(73146), theException);
				}
			}
		}

		/// <summary>
		/// Returns true if the domain names are known and the domain can be reached
		/// </summary>
		public bool bIsOK
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Both names must be known before any network call is attempted.
				if (string.IsNullOrEmpty(_sDNSName) || string.IsNullOrEmpty(_sNETBIOSName))
					return false;
				else
				{
					try
					{
						// RefreshCache forces a real bind, so any failure to reach the domain
						// reports false rather than throwing.
						this.oDE.RefreshCache();
						return true;
					}
					catch
					{
						return false;
					}
				}
			}
		}

		#endregion

		#region Helper Private Methods

		/// <summary>
		/// Gets Domain object for this dsDomain
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private Domain GetDomainObject()
		{
			// Created on first use and kept until ReleaseDomain disposes it.
			if (_oDomain == null)
				_oDomain = Domain.GetDomain(new DirectoryContext(
					DirectoryContextType.Domain,
					_sDNSName
					));

			return _oDomain;
		}

		/// <summary>
		/// Gets DomainMode from Domain of this domain
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private DomainMode GetDomainMode()
		{
			// Read once from the Domain object and cached; later mode changes in the domain are
			// not picked up.
			if (_eDomainMode == null)
				_eDomainMode = (this.GetDomainObject().DomainMode);

			return _eDomainMode.Value;
		}

		/// <summary>
		/// Returns Forest object of this domain
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private Forest GetForestObject()
		{
			// Resolving the forest needs the domain object and trust to the forest; failures
			// propagate to the caller.
			if (_oForest == null)
				_oForest = GetDomainObject().Forest;

			return _oForest;
		}

		/// <summary>
		/// Event that is processed when underlying DirectoryEntry is disposed and need to be created
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void _oDE_Disposed(object sender, EventArgs e)
		{
			// Only sets the flag; the replacement entry is created lazily on the next read of oDE.
			this._bDERefreshNeeded = true;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Falls back to a fixed text when the DNS name is unknown, so ToString never returns
            // null or empty.
            string sResult = string.IsNullOrEmpty(_sDNSName) ? CalnoRix_CL.Settings._Messages.sPNmTRBan(69804) : _sDNSName;

            return sResult;
        }

		/// <summary>
		/// Gets DomainName from LDAP path
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetDomainFQDNFromPath(string sPath)
		{
			// Null or empty input returns null, not an empty string.
			if (string.IsNullOrEmpty(sPath))
				return null;

			// The path is lower-cased first, so the returned name is always lower case.
			string theResult = sPath.ToLower();

			if (theResult.StartsWith(CalnoRix_CL.Settings._Messages.sPNmTRBan(69822)))
				theResult = theResult.Substring(3);
			else
                theResult = theResult.Substring(theResult.IndexOf(CalnoRix_CL.Settings._Messages.sPNmTRBan(69832)) + 4);

            theResult = theResult.Replace(CalnoRix_CL.Settings._Messages.sPNmTRBan(69844), CalnoRix_CL.Settings._Messages.sPNmTRBan(69856));

			return theResult;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ReleaseDomain()
        {
            // The Domain and Forest objects are disposed but the fields are not cleared, so later
            // property reads reuse the disposed objects.
            if (_oDomain != null)
                _oDomain.Dispose();
            if (_oForest != null)
                _oForest.Dispose();
            // The base class releases its own resources after the domain and forest objects are
            // disposed.
            this.Dispose(false);
        }

		#endregion
	}
}
