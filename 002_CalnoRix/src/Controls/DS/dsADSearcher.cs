/*
 * Searches one or more directory subtrees on a background thread and passes each hit to the
 * caller. Fetch stores two callbacks and starts FetchNow. FetchNow clears the caller's list, runs
 * SearchAD on each root with a filter built from the object-type flags and the search terms, and
 * hands every result's entry to the add callback. The outcome is reported through
 * evntSearchCompleted, with any reason left in sLastError. Abort sets a flag that the loop checks
 * between roots and between results.
 */
using System;
using System.DirectoryServices;
using CalnoRix.General;
using CalnoRix.DS;

namespace CalnoRix.Controls.DS
{
	public class dsADSearcher
	{
		public dsADSearcher() {  }
		/// <summary>
		/// Uses the given entries as search roots as they are, and they remain owned by the caller.
		/// </summary>
		public dsADSearcher(e_ADType eObjectTypes, string[] arrSearchTerms, DirectoryEntry[] arrSearchRoots)
		{
			_eObjectTypes = eObjectTypes;
			_arrSearchTerms = arrSearchTerms;
			_arrDEs = arrSearchRoots;
		}
		/// <summary>
		/// Splits the terms on ';' and opens one DirectoryEntry per path through arrDEPaths, which
		/// marks those entries as owned by this instance.
		/// </summary>
		public dsADSearcher(e_ADType eObjectTypes, string sSearchTermsString, string[] arrSearchRoots)
		{
			_eObjectTypes = eObjectTypes;
			this.sSearchTerms = sSearchTermsString;
			this.arrDEPaths = arrSearchRoots;
		}

		/// <summary>
		/// Returns at once and starts a new thread on each call, so both callbacks and
		/// evntSearchCompleted run on that thread, not the caller's. The callbacks are stored
		/// before the thread starts, so FetchNow sees them.
		/// </summary>
		public void Fetch(dlgClearList ClearListDelegate, dlgAddItem AddItemDelegate)
		{
			_bAbort = false;
			_ClearList = ClearListDelegate;
			_AddItem = AddItemDelegate;
			_tSearcher = new System.Threading.Thread(FetchNow);
			_tSearcher.Name = "dsADSearcher_FetchNow";

			_tSearcher.Start();
		}
		/// <summary>
		/// Only raises the flag; the worker stops at its next check, and IsAborted clears the flag
		/// when it acts on it.
		/// </summary>
		public void Abort() { _bAbort = true; }
		/// <summary>
		/// The finalizer disposes the search roots opened through arrDEPaths. Entries handed in
		/// through the array constructor or arrDEs are left to the caller.
		/// </summary>
		~dsADSearcher()
		{
			if (_bOwnsDEs && _arrDEs != null)
				foreach (DirectoryEntry oDE in _arrDEs)
					if (oDE != null) oDE.Dispose();
		}

		#region Events
		#region EventsDeclarations
		private dlgClearList _ClearList;
		private dlgAddItem _AddItem;
		public delegate void dlgClearList();
		public delegate void dlgAddItem(dsSearchResultItem oDSSearchItem);

		public delegate void dlgSearchCompleted(bool bSuccess);
		public event dlgSearchCompleted evntSearchCompleted;
		#endregion
		#endregion

		#region AD Search Functions
		/// <summary>
		/// Returns without raising evntSearchCompleted when aborted. Otherwise it raises the event
		/// once: true after all roots are searched, or false when no roots are set or an exception
		/// escapes.
		/// </summary>
		private void FetchNow()
		{
			SearchResultCollection souSearchResults = null;
			try
			{
				_sLastError = null;
				if (_ClearList != null) _ClearList();
				if (_arrDEs == null)
				{
					_sLastError = "No search root paths are specified.";
					if (evntSearchCompleted != null) evntSearchCompleted(false);
					return;
				}
				foreach (DirectoryEntry oDERoot in _arrDEs)
				{
					if (IsAborted()) return;
					// A root whose search fails yields null and is skipped, so the outcome can
					// still be true; sLastError then keeps only the last root's message, since
					// SearchAD clears it on every call.
					souSearchResults = SearchAD(oDERoot);
					if (souSearchResults != null)
						foreach (SearchResult oRes in souSearchResults)
						{
							if (IsAborted()) return;
							_AddItem(new dsSearchResultItem(oRes.GetDirectoryEntry()));
						}
				}	//foreach
				if (evntSearchCompleted != null) evntSearchCompleted(true);
			}
			catch (Exception ex)
			{
				_sLastError = "An unexpected error occured during search.\n" + ex.Message;
				if (evntSearchCompleted != null) evntSearchCompleted(false);
			}
			finally
			{
				// Clears an abort that arrived after the last check, so the next Fetch starts
				// without a pending stop.
				_bAbort = false;
				if (souSearchResults != null) souSearchResults.Dispose();
			}
		}	//	FetchNow()			
		/// <summary>
		/// Reports each Abort once: the flag is reset on the first check that sees it.
		/// </summary>
		private bool IsAborted()
		{
			if (_bAbort)
			{
				_bAbort = false;
				return true;
			}
			return false;
		} //	IsAborted()			
		/// <summary>
		/// Returns null instead of throwing when aborted, when the root is null or when the search
		/// fails, and records the reason in sLastError.
		/// </summary>
		private SearchResultCollection SearchAD(DirectoryEntry oDERoot)
		{
			string sSearchFilter = null;
			DirectorySearcher oADSearcher = null;
			if (_bAbort) return null;
			try
			{
				_sLastError = null;
				if (oDERoot == null) return null;
				sSearchFilter = GetSearchFilter();
				oADSearcher = new DirectorySearcher(oDERoot, sSearchFilter);
				oADSearcher.PageSize = 1000;
				oADSearcher.SearchScope = SearchScope.Subtree;
				// The searcher is not disposed: under Mono the entries of its results use its connection.
				try { return oADSearcher.FindAll(); }
				catch (Exception ex)
				{
					_sLastError = "Unable to search AD. Filter: '" + sSearchFilter + "' Error: " + ex.Message;
					return null;
				}
			}
			catch (Exception ex)
			{
				_sLastError = "An unexpected error occured while searching Active Directory.\nRoot: " + oDERoot.Path + "\nFilter: " + sSearchFilter + "\n" + ex.Message;
				return null;
			}
		}	//SearchAD
		/// <summary>
		/// Example: with group and user flags and the term smi (not exact), the filter is
		/// (&amp;(|(objectClass=group)(&amp;(objectClass=user)(objectCategory=person)))(|(name=smi*)(description=smi*)...(cn=smi*))),
		/// with one clause per attribute.
		/// </summary>
		private string GetSearchFilter() { return "(&" + this.GetSearchFilterObjectTypes() + this.GetSearchFilterAttributes() + ")"; }
		private string GetSearchFilterObjectTypes()
		{
			if ((_eObjectTypes == e_ADType.aAll) || (_eObjectTypes == e_ADType.aObjTrustee))
				return "(objectClass=*)";
			// With no flags set the method returns null, which concatenates as empty, leaving only
			// the attribute clause.
			if (_eObjectTypes == 0) return null;
			string sFilter = "(|";
			// aOrganizationalUnit selects container objects, while aOU selects organizationalUnit
			// objects.
			if ((_eObjectTypes & e_ADType.aOrganizationalUnit) == e_ADType.aOrganizationalUnit)
				sFilter += "(objectClass=container)";
			if ((_eObjectTypes & e_ADType.aGroup) == e_ADType.aGroup)
				sFilter += "(objectClass=group)";
			if ((_eObjectTypes & e_ADType.aComputer) == e_ADType.aComputer)
				sFilter += "(objectClass=computer)";
			if ((_eObjectTypes & e_ADType.aOU) == e_ADType.aOU)
				sFilter += "(objectClass=organizationalUnit)";
			if ((_eObjectTypes & e_ADType.aUser) == e_ADType.aUser)
				sFilter += "(&(objectClass=user)(objectCategory=person))";
			sFilter += ")";
			return sFilter;
		}
		/// <summary>
		/// Pairs each listed attribute with each term. A null or empty term matches any value, an
		/// exact term matches as written, and any other term matches as a prefix.
		/// </summary>
		private string GetSearchFilterAttributes()
		{
			string sFilter = "(|";
			string sAttribName, sAttribValue;
			// A missing or empty term array becomes the single term "*". An empty piece, as in
			// "a;;b", adds attribute=* presence clauses.
			if ((_arrSearchTerms == null) || (_arrSearchTerms.GetUpperBound(0) < 0)) _arrSearchTerms = new string[] { "*" };
			_arrAttributes = new string[] { "name", "description", "sn", "givenName", "displayName", "sAMAccountName", "userPrincipalName", "mail", "cn" };
			foreach (string sAttribute in _arrAttributes)
				if ((sAttribute != null) && (sAttribute != ""))
					foreach (string sSearchTerm in _arrSearchTerms)
						if ((sSearchTerm == null) || (sSearchTerm == ""))
							sFilter += "(" + sAttribute + "=*)";
						else if
							(_bSearchExactTerm) sFilter += "(" + sAttribute + "=" + sSearchTerm + ")";
						else
							sFilter += "(" + sAttribute + "=" + sSearchTerm + "*)";
			sFilter += ")";
			return sFilter;
		}
		#endregion

		#region Variables
		private e_ADType _eObjectTypes;
		private string[] _arrAttributes;
		private string[] _arrSearchTerms;
		private DirectoryEntry[] _arrDEs;
		/// <summary>
		/// True only while _arrDEs holds entries opened from paths; it decides whether replacing
		/// them or finalizing disposes them.
		/// </summary>
		private bool _bOwnsDEs = false;
		private string _sLastError;
		private System.Threading.Thread _tSearcher;

		private bool _bSearchExactTerm = false;
		private bool _bAbort = false;
		#endregion

		#region Properties
		public string sLastError { get { return _sLastError; } }

		public string[] arrSearchTerms { get { return _arrSearchTerms; } set { _arrSearchTerms = value; } }
		/// <summary>
		/// Terms are joined and split on ';', so a single term cannot contain ';'.
		/// </summary>
		public string sSearchTerms { get { return sxArrays.ConvertArrayToString(_arrSearchTerms, ';'); } set { _arrSearchTerms = value.Split(';'); } }

		public string[] arrAttributes { get { return _arrAttributes; } set { _arrAttributes = value; } }
		public string sAttributes { get { return sxArrays.ConvertArrayToString(_arrAttributes, ';'); } set { _arrAttributes = value.Split(';'); } }

		public e_ADType eObjectTypes { get { return _eObjectTypes; } set { _eObjectTypes = value; } }
		public DirectoryEntry[] arrDEs { get { return _arrDEs; } set { _arrDEs = value; _bOwnsDEs = false; } }
		public string[] arrDEPaths
		{
			get
			{
				this._sLastError = null;
				try
				{
					if (_arrDEs == null) return null;
					int iCount = _arrDEs.GetUpperBound(0) + 1;
					string[] arrPaths = new string[iCount];
					for (int i = 0; i < iCount; i++) arrPaths[i] = _arrDEs[i].Path;
					return arrPaths;
				}
				catch (Exception ex)
				{
					_sLastError = "An unexpected error occured while retriving directory entry paths.\n" + ex.Message;
					return null;
				}
			}
			set
			{
				_sLastError = null;
				if (value == null) _arrDEs = null;
				try
				{
					if (_bOwnsDEs && _arrDEs != null)
						foreach (DirectoryEntry oDE in _arrDEs) oDE.Dispose();
					int iCount = value.GetUpperBound(0) + 1;
					_arrDEs = new DirectoryEntry[iCount];
					for (int i = 0; i < iCount; i++) _arrDEs[i] = new DirectoryEntry(value[i]);
					_bOwnsDEs = true;
				}
				catch (Exception ex)
				{
					_sLastError = "An unexpected error occured while setting directory entry paths.\n" + ex.Message;
					// On failure no roots remain, so a later Fetch reports that no search root
					// paths are specified.
					_arrDEs = null;
				}
			}
		}
		public bool bSearchExactTerm { get { return _bSearchExactTerm; } set { _bSearchExactTerm = value; } }
		/// <summary>
		/// Seldom true when read, because IsAborted and FetchNow's finally both reset the flag once
		/// the worker reaches a check.
		/// </summary>
		public bool bAborted { get { return _bAbort; } }
		#endregion
	}
}
