/*
 * Loads directory objects found by an LDAP search into an in-memory dictionary keyed by the
 * lowercased value of one index property. Optional secondary indexes map the values of other
 * properties to lists of objects. Init builds the secondary index collection, checks and completes
 * the settings, runs a paged search, and files each result. It then moves objects with clashing
 * keys into a duplicates table and raises a completion event; StartInit runs it inline or on a new
 * thread. Cached objects report their changes and flushes back through events, which re-key the
 * primary and secondary indexes and are passed on to subscribers. Select answers LDAP-style
 * filters by direct key lookup, then by secondary index lookup, then by a full scan, in that order
 * of preference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Threading;
using CalnoRix.General;

namespace CalnoRix.DS.Cache
{
    /// <summary>
    /// Cache einer beliebigen Menge von AD.Objekten
    /// Der Zugriff auf ein Objekt erfolgt über einen Index (genauer: Schlüssel)
    /// Wird ein Schlüssel nicht eindeutig aufgelöst werden, so wird dies ereignisgesteuert nachgemeldet
    /// </summary>
    public class dsObjectsCache
    {
        #region declarations

        /// <summary>
        /// Static, so a value set through DateFormat applies to every cache instance in the
        /// process.
        /// </summary>
        private static string _sDateFormat = "dd.MM.yyyy";

        #region button_evntErrorsOccured

        /// <summary>
        /// Delegate for evntErrorOccured, which reports per-object load errors, duplicate keys,
        /// reindex and flush failures, and any exception of an asynchronous load; the per-object
        /// errors do not stop the surrounding load or flush.
        /// </summary>
        public delegate void dlgObjectCacheErrorOccured(dsObjectsCache oObjectClassInstance, Exception exp);
        public event dlgObjectCacheErrorOccured evntErrorOccured;
        #endregion

        #region Button_evntCacheChanged
        /// <summary>
        /// Raised after the indexes have been updated for a change of one cached object.
        /// </summary>
        public delegate void dlgObjectsCachesChanged(dsObjectCacheChangedEventArgs Args);
        internal event dlgObjectsCachesChanged evntObjectsChanged;
        #endregion Button_evntCacheChanged

        #region Button_evntCacheFlushed
        /// <summary>
        /// The arguments carry either one object's flush or, from FlushAll, all objects flushed in
        /// that run.
        /// </summary>
        public delegate void dlgObjectsCacheFlushed(dsObjectCacheFlushedEventArgs Args);
        internal event dlgObjectsCacheFlushed evntObjectsFlushed;
        #endregion

        /// <summary>
        /// bWithErrors is true when at least one search result failed to load or had a key that was
        /// already taken.
        /// </summary>
        public delegate void dlgObjectsCacheInitDone(dsObjectsCache oObjectsCacheInstance, bool bWithErrors);

        // ## Default Felder
        protected string _sCacheName = string.Empty;
        protected string _sFilter = string.Empty;
        /// <summary>
        /// Name of the primary key property; InitFields lowercases it and adds it to the properties
        /// to load.
        /// </summary>
        protected string _sIndexProp = string.Empty;
        protected string[] _arrProp2Load = new string[] { };
        protected DirectoryEntry _oRootDE = null;
        protected SearchScope _eSearchScope = System.DirectoryServices.SearchScope.Subtree;
        /// <summary>
        /// Primary store whose keys are the lowercased index values, which is why the indexer,
        /// RecordExists and Remove lowercase their keys too.
        /// </summary>
        protected Dictionary<string, dsCachedObject> _dictObjectsCache = new Dictionary<string, dsCachedObject>();
        protected bool _bHasChanged = false;
        protected DateTime _dtLastChanged = DateTime.MinValue;
        protected DateTime _dtLastFlushed = DateTime.MinValue;
        /// <summary>
        /// Starts at construction time and is set again after every completed Init.
        /// </summary>
        protected DateTime _dtLastRefreshed = DateTime.Now;
        /// <summary>
        /// Distinguished-name suffixes; objects below them are skipped during the load.
        /// </summary>
        protected List<string> _lstExcludeOUs = null;
        /// <summary>
        /// Property names for the secondary indexes; only read when Init builds
        /// _dicSecondaryIndexes, so a later change takes effect on the next Init or RefreshAll.
        /// </summary>
        protected IEnumerable<string> _colSecondaryIndexes = null;
        /// <summary>
        /// When set, an empty index value no longer aborts an object during the load, and the index
        /// condition is not forced into the filter.
        /// </summary>
        protected dsCacheKeyGenerator _oKeyGen = null;
        /// <summary>
        /// Each key holds every object that shared it, including the one cached first; after Init
        /// none of these keys remain in _dictObjectsCache.
        /// </summary>
        protected Dictionary<string, List<dsCachedObject>> _dictDuplicateObjects = new Dictionary<string, List<dsCachedObject>>();
        /// <summary>
        /// Replaced in Init; this empty instance only lets members that walk it work before the
        /// first load.
        /// </summary>
        private dsSecondeyIndexCollection _dicSecondaryIndexes = new dsSecondeyIndexCollection();

        /// <summary>
        /// Internal and raised from Init, so on a synchronous constructor call it fires before any
        /// caller could subscribe.
        /// </summary>
        internal event dlgObjectsCacheInitDone evntObjectsCacheInitializationDone;

        #endregion

        #region properties

        public static string DateFormat
        {
            get
            {
                // Null or empty falls back to the long date pattern of the current thread's
                // culture, so the result then depends on the calling thread.
                if (String.IsNullOrEmpty(_sDateFormat))
                    return System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.LongDatePattern;
                else
                {
                    return _sDateFormat;
                }
            }
            set { _sDateFormat = value; }
        }
        public string sCacheName
        {
            get
            {
                return this._sCacheName;
            }
        }

        public string sFilter
        {
            get
            {
                return this._sFilter;
            }
            set
            {
                this._sFilter = value;
            }
        }

        public string sIndexProp
        {
            get
            {
                return this._sIndexProp;
            }
            set
            {
                this._sIndexProp = value;
            }
        }

        /// <summary>
        /// The setter replaces the array; InitFields later appends the index, secondary index and
        /// distinguishedname properties to whatever array is set here.
        /// </summary>
        public string[] arrPropertiesInCache
        {
            get
            {
                return this._arrProp2Load;
            }
            set
            {
                this._arrProp2Load = value;
            }
        }

        public DirectoryEntry oRootDE
        {
            get
            {
                return this._oRootDE;
            }
            set
            {
                this._oRootDE = value;
            }
        }

        public SearchScope eSearchScope
        {
            get
            {
                return this._eSearchScope;
            }
            set
            {
                this._eSearchScope = value;
            }
        }

        /// <summary>
        /// Returns the live dictionary: adding or removing through it bypasses the secondary
        /// indexes and the change subscriptions.
        /// </summary>
        public Dictionary<string, dsCachedObject> dictObjectsCache
        {
            get
            {
                return this._dictObjectsCache;
            }
        }

        public bool bHasChanged
        {
            get
            {
                return this._bHasChanged;
            }
        }


        /// <summary>
        /// Keys are matched lowercased, so "Max" and "max" find the same object; a null or empty
        /// key throws, and an unknown key returns null.
        /// </summary>
        public dsCachedObject this[string sKey]
        {
            get
            {
                if (string.IsNullOrEmpty(sKey))
                    throw new Exception("Cache für AD-Objekte: Parameterfehler beim Setzen.");

                return this._dictObjectsCache.ContainsKey(sKey.ToLower()) == false ? null : this._dictObjectsCache[sKey.ToLower()];
            }
        }

        public DateTime dtLastChanged
        {
            get
            {
                return this._dtLastChanged;
            }
        }
        public DateTime dtlastFlushed
        {
            get
            {
                return this._dtLastFlushed;
            }
        }
        public DateTime dtLastRefreshed
        {
            get
            {
                return this._dtLastRefreshed;
            }
        }

        public List<string> lstExcludeOUs
        {
            get
            {
                return this._lstExcludeOUs;
            }
            set
            {
                this._lstExcludeOUs = value;
            }
        }

        public IEnumerable<string> colSecondaryIndexes
        {
            get { return _colSecondaryIndexes; }
            set { _colSecondaryIndexes = value; }
        }

        public dsCacheKeyGenerator oKeyGen
        {
            get { return _oKeyGen; }
            set { _oKeyGen = value; }
        }

        #endregion properties

        #region constructors
        /// <summary>
        /// Nur für Testzwecke
        /// </summary>
        /// <param name="sCacheName"></param>
        public dsObjectsCache(string sCacheName)
        {
            _sCacheName = sCacheName;
        }

        /// <summary>
        /// Every constructor except the one taking only a name stores its settings and starts
        /// loading at once. With bAsync false a load failure propagates out of the constructor.
        /// With bAsync true the instance returns while the dictionary is still filling, and
        /// failures arrive through evntErrorOccured.
        /// </summary>
        public dsObjectsCache(bool bAsync, string sCacheName, string sIndexProperty, string[] arrPropertiesToLoad, DirectoryEntry oRoot)
        {
            this._arrProp2Load = arrPropertiesToLoad;
            this._sCacheName = sCacheName;
            this._sIndexProp = sIndexProperty;
            this._oRootDE = oRoot;

            StartInit(bAsync);
        }

        public dsObjectsCache(bool bAsync, string sCacheName, string sIndexProperty, string[] arrPropertiesToLoad, DirectoryEntry oRoot, string sFilter)
        {
            this._arrProp2Load = arrPropertiesToLoad;
            this._sCacheName = sCacheName;
            this._sIndexProp = sIndexProperty;
            this._oRootDE = oRoot;
            this._sFilter = sFilter;

            StartInit(bAsync);
        }

        public dsObjectsCache(bool bAsync, string sCacheName, string sIndexProperty, string[] arrPropertiesToLoad, DirectoryEntry oRoot, string sFilter,
            SearchScope eSearchScope)
        {
            this._arrProp2Load = arrPropertiesToLoad;
            this._sCacheName = sCacheName;
            this._sIndexProp = sIndexProperty;
            this._oRootDE = oRoot;
            this._sFilter = sFilter;
            this._eSearchScope = eSearchScope;

            StartInit(bAsync);
        }

        public dsObjectsCache(bool bAsync, string sCacheName, string sIndexProperty, string[] arrPropertiesToLoad, DirectoryEntry oRoot, string sFilter,
            SearchScope eSearchScope, List<string> lstExcludeOUs)
        {
            this._arrProp2Load = arrPropertiesToLoad;
            this._sCacheName = sCacheName;
            this._sIndexProp = sIndexProperty;
            this._oRootDE = oRoot;
            this._sFilter = sFilter;
            this._eSearchScope = eSearchScope;
            this._lstExcludeOUs = lstExcludeOUs;

            StartInit(bAsync);
        }

        /// <summary>
        /// The secondary index names are only stored here; they become index structures at the
        /// start of Init.
        /// </summary>
        public dsObjectsCache(bool bAsync, string sCacheName, string sIndexProperty, string[] arrPropertiesToLoad, DirectoryEntry oRoot, string sFilter,
            SearchScope eSearchScope, List<string> lstExcludeOUs, IEnumerable<string> arrSecondaryIndexes)
        {
            this._arrProp2Load = arrPropertiesToLoad;
            this._sCacheName = sCacheName;
            this._sIndexProp = sIndexProperty;
            this._oRootDE = oRoot;
            this._sFilter = sFilter;
            this._eSearchScope = eSearchScope;
            this._lstExcludeOUs = lstExcludeOUs;
            this._colSecondaryIndexes = arrSecondaryIndexes;

            StartInit(bAsync);
        }
        #endregion constructors

        #region general methods

        /// <summary>
        /// Runs in Init after the secondary indexes are built and before InitFields, which needs a
        /// non-null index name and property array; a null array is replaced by an empty one instead
        /// of being rejected.
        /// </summary>
        protected void CheckErrors()
        {
            if (this._oRootDE == null)
                throw new Exception("Cache für AD Objekte: Objekt nicht initialisiert.\nEs kann keine Suche nach dem ersten Element durchgeführt werden.\nAllgemeiner Verbindungsfehler?");

            if (string.IsNullOrEmpty(this._sIndexProp))
                throw new Exception("Cache für AD Objekte: Objekt nicht initialisiert.\nKeine IndexProperty im Cache angegeben.");

            if (this._arrProp2Load == null)
                this._arrProp2Load = new string[] { };
        }

        /// <summary>
        /// Completes the search settings in place, so it has to run after CheckErrors.
        /// </summary>
        protected virtual void InitFields()
        {
            // Der Index ist evt. auch keine Eigenschaft (z.B. für den Schutz eines Verzeichnisses).
            // Diesen in die zu ladenden Eigenschaften annehmen

            // Es wird immer in Kleinbuchstaben gesucht
            this._sIndexProp = this._sIndexProp.ToLower();

            int i = this._arrProp2Load.Length;
            // Makes sure the index value comes back in every SearchResult; each secondary index
            // property is added the same way so Init can fill those indexes from the results.
            if (!sxArrays.ExistInArray(this._sIndexProp, this._arrProp2Load))
                sxArrays.AddValueToStringArray(ref this._arrProp2Load, this._sIndexProp);

            foreach (dsSeconderyIndex oSI in this._dicSecondaryIndexes)
            {
                if (!sxArrays.ExistInArray(oSI.sIndexProp, this._arrProp2Load))
                    sxArrays.AddValueToStringArray(ref this._arrProp2Load, oSI.sIndexProp);
            }

            // Excluded reads distinguishedname from each result, so that property is requested
            // whenever exclusions are configured.
            if (this._lstExcludeOUs != null && this._lstExcludeOUs.Count > 0 && !sxArrays.ExistInArray("distinguishedname", this._arrProp2Load))
            {
                sxArrays.AddValueToStringArray(ref this._arrProp2Load, "distinguishedname");
            }

            // Anheften der Indexbedingung immer dann, wenn die Standardabfrageform verwendet wird, ansonsten die Suchfunktionalität des
            // LDAP_Filter verwenden
            string sIndexFilter = "(" + this._sIndexProp + "=*)";
            // Example: with index "cn" and no filter, the search filter becomes "(&(cn=*))"; with
            // filter "(objectclass=user)" it becomes "(&(cn=*)(objectclass=user))", so objects
            // without an index value are not returned by the search.
            if (string.IsNullOrEmpty(this._sFilter))
            {
                this._sFilter = "(&" + sIndexFilter + ")";
            }
            else
            {
                // The filter is left as it is when it already contains the index condition,
                // compared case-insensitively, or when a key generator is set; this also keeps a
                // repeated Init from wrapping the filter a second time.
                if (!(this._sFilter.ToLower().Contains(sIndexFilter.ToLower()) || _oKeyGen != null))
                {
                    this._sFilter = "(&" + sIndexFilter + this._sFilter + ")";
                }
            }
        }

        /// <summary>
        /// With bAsync false, exceptions from Init reach the caller; the thread created otherwise
        /// is a foreground thread, so it keeps the process alive until the load ends.
        /// </summary>
        public void StartInit(bool bAsync)
        {
            if (!bAsync)
            {
                Init();
            }
            else
            {
                // On its own thread a failed load has no caller to throw to: it is reported.
                var oThreadObjectCacheInit = new Thread(() =>
                {
                    try { Init(); }
                    catch (Exception exp)
                    {
                        if (this.evntErrorOccured != null)
                            this.evntErrorOccured(this, exp);
                    }
                });
                oThreadObjectCacheInit.Start();
            }
        }


        /// <summary>
        /// The secondary indexes are rebuilt first because InitFields adds their properties to the
        /// search; existing entries of the dictionaries are not cleared here, RefreshAll does that.
        /// </summary>
        public virtual void Init()
        {
            try
            {
                _dicSecondaryIndexes = new dsSecondeyIndexCollection(_colSecondaryIndexes, _sIndexProp);

                this.CheckErrors();

                this.InitFields();

                bool bWithErrors = false;

                using (var oSearcher = new DirectorySearcher(this._oRootDE, this._sFilter, this._arrProp2Load, this._eSearchScope))
                {
                    // Setting a page size makes the search paged, so results beyond the server's
                    // per-query size limit are still returned, 1000 per round trip.
                    oSearcher.PageSize = 1000;
                    using (var oSRs = oSearcher.FindAll())
                    {
                        foreach (SearchResult oSR in oSRs)
                        {
                            try
                            {
                                if (this.Excluded(oSR)) continue;

                                // Only the first value of the index property is used; a missing or
                                // empty property gives null.
                                string sIndexValue = oSR.Properties[this._sIndexProp] == null ||
                                                     oSR.Properties[this._sIndexProp].Count == 0
                                    ? null
                                    : Convert.ToString(oSR.Properties[this._sIndexProp][0]);

                                // The throw lands in the general catch below: the object is
                                // reported with its path and skipped, and the load goes on.
                                if (string.IsNullOrEmpty(sIndexValue) && _oKeyGen == null)
                                {
                                    throw new Exception(
                                        "Cache für AD-Objekte: Fehler beim Einlesen des Objektes:\n\t" + oSR.Path +
                                        "\nDer Indexwert ist leer/nicht vorhanden:\n\t" + this._sIndexProp);
                                }

                                var oCachedObject = new dsCachedObject(this._sIndexProp, oSR, this._oKeyGen);
                                // The key comes from the cached object's sIndexValue, lowercased,
                                // not from the raw value read above.
                                sIndexValue = oCachedObject.sIndexValue.ToLower();

                                // A clashing object is not added; the handler below records it,
                                // and the key is removed from the cache after the loop.
                                if (this._dictObjectsCache.ContainsKey(sIndexValue))
                                    throw new DuplicateKeyException(oCachedObject);

                                this._dictObjectsCache.Add(sIndexValue, oCachedObject);
                                // These subscriptions let edits and flushes of the object re-key
                                // the indexes and reach the cache's own events.
                                oCachedObject.evntCacheObjectChanged += oCO_evntCacheObjectChanged;
                                oCachedObject.evntCachedObjectFlushed += oCO_evntCachedObjectFlushed;

                                foreach (dsSeconderyIndex oSI in _dicSecondaryIndexes)
                                {
                                    oSI.AddValue(oCachedObject);
                                }

                            }
                            catch (DuplicateKeyException duExp)
                            {
                                // Example: three results with key "x": the first is cached; the
                                // second creates the list [first, second] and raises two error
                                // events; the third only appends and raises one. Later duplicates
                                // are never filed in the secondary indexes, only the first object
                                // was.
                                bWithErrors = true;
                                string sDupeIndex = duExp.oCachedObject.sIndexValue.ToLower();
                                // der Schlüssel wurde im Cache schon einmal gefunden -> in Duplikatlist aufnehmen
                                // lösche das Objekt aus dem Cache, da entwender nur einer bzw. keiner verwendbar ist

                                if (!this._dictDuplicateObjects.ContainsKey(sDupeIndex))
                                {
                                    this._dictDuplicateObjects.Add(sDupeIndex,
                                                                   new List<dsCachedObject>());

                                    // das Objekt mit dem bereits vorhandenen AD-KEY anhängen
                                    this._dictDuplicateObjects[sDupeIndex].
                                        Add(this._dictObjectsCache[sDupeIndex]);

                                    if (this.evntErrorOccured != null)
                                        this.evntErrorOccured(this,
                                                              new DuplicateKeyException(
                                                                  this._dictObjectsCache[sDupeIndex]));
                                }

                                // Duplicate aufnehmen und dann aus dem ReadOnly Cache entfernen
                                this._dictDuplicateObjects[sDupeIndex].Add(duExp.oCachedObject);

                                if (this.evntErrorOccured != null)
                                    this.evntErrorOccured(this, duExp);
                            }
                            catch (Exception oExp)
                            {
                                // Any other failure marks the load as having errors and wraps the
                                // exception with the result's path.
                                bWithErrors = true;
                                if (this.evntErrorOccured != null)
                                    this.evntErrorOccured(this, new Exception(
                                        "Cache für AD-Objekte: Fehler beim Einlesen des Objektes:\n\t" + oSR.Path +
                                        "\nFolgefehler möglich, falls der Fehler im allgemeinen und nicht im einzelnen Objekt begründet liegt!",
                                        oExp));
                            }
                        }// für eine Suchantwort (=DE)
                    }
                }

                // After the search, all objects with a clashing key, including the first, are left
                // only in _dictDuplicateObjects. The first one is taken out of every secondary
                // index before its dictionary entry is removed, because RemoveValue reads it from
                // there.
                foreach (var sKeyDuplicate in this._dictDuplicateObjects.Keys)
                {
                    if (this._dictObjectsCache.ContainsKey(sKeyDuplicate))
                    {
                        foreach (dsSeconderyIndex oSI in _dicSecondaryIndexes)
                        {
                            oSI.RemoveValue(this._dictObjectsCache[sKeyDuplicate]);
                        }
                        this._dictObjectsCache.Remove(sKeyDuplicate);
                    }
                }

                // Set only when the search has finished; the completion event then reports whether
                // any object was skipped or duplicated.
                this._dtLastRefreshed = DateTime.Now;
                if (this.evntObjectsCacheInitializationDone != null)
                    this.evntObjectsCacheInitializationDone(this, bWithErrors);
            }
            catch (Exception exp)
            {
                // Collects the settings that shaped the search, adding root path, scope and loaded
                // properties only when a root exists, and rethrows them as the message of a new
                // exception that wraps the original.
                var sFilter = this._sFilter + "\nIndex: " + this._sIndexProp + "\nRoot: " + this._oRootDE +
                              (this._oRootDE == null ? string.Empty : ("\nRootPath: " + this._oRootDE.Path +
                                                                                         "\nScope: " +
                                                                                         this._eSearchScope +
                                                                                         "\nAtt: " +
                                                                                         sxArrays.ConvertArrayToString(
                                                                                             this._arrProp2Load,
                                                                                             ';')));

                throw new Exception("\nFehler beim Zusammenstellen des Caches: \nFilter:\n" + sFilter, exp);
            }
        }

        /// <summary>
        /// Example: an excluded entry "OU=Old,DC=corp,DC=local" matches
        /// "CN=a,OU=Old,DC=corp,DC=local" because the test is a case-insensitive suffix match on
        /// the distinguished name; an empty list excludes nothing.
        /// </summary>
        protected virtual bool Excluded(SearchResult oSR)
        {
            if (this._lstExcludeOUs == null) return false;

            foreach (var sExcludedOU in this._lstExcludeOUs)
            {
                // Needs distinguishedname in the result, which InitFields requests whenever the
                // exclusion list is not empty.
                var sCurrentOU = oSR.Properties["distinguishedname"][0].ToString();
                if (sCurrentOU.ToLower().EndsWith(sExcludedOU.ToLower()))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Wird ein Element im Cache geflusht, so meldet sich dieses bei dem Cache.
        /// </summary>
        /// <param name="oFlushEA"></param>
        protected void oCO_evntCachedObjectFlushed(dsChachedObjectFlushedEventArgs oFlushEA)
        {
            // Wraps the single object's flush in a cache-level event.
            if (this.evntObjectsFlushed != null)
                this.evntObjectsFlushed(new dsObjectCacheFlushedEventArgs(this, oFlushEA));
        }

        /// <summary>
        /// Wird eine Eigenschaft eines Elementes im Cache geändert, so meldet sich dieses bei dem Cache.
        /// </summary>
        /// <param name="oArgs"></param>
        protected void oCO_evntCacheObjectChanged(dsCachedObjectChangedEventArgs oArgs)
        {
            // The indexes are updated before subscribers hear of the change, so a lookup made from
            // inside a handler already finds the object under its new key.
            this.ReIndex(oArgs);

            if (this.evntObjectsChanged != null)
                this.evntObjectsChanged(new dsObjectCacheChangedEventArgs(this, oArgs));

            // Marks the cache as changed, which FlushAll needs before it does any work.
            this._bHasChanged = true;
            this._dtLastChanged = DateTime.Now;
        }


        /// <summary>
        /// Aktualisierte die Indexstrukturen nach Änderung
        /// </summary>
        /// <param name="oArgs"></param>
        protected void ReIndex(dsCachedObjectChangedEventArgs oArgs)
        {
            try
            {
                // Property names are compared lowercased against the primary and secondary index
                // names.
                string sKey = oArgs.oProperty.sName.ToLower();

                if (sKey == this._sIndexProp.ToLower())
                {
                    // The object is removed under its current sIndexValue, given the new value by
                    // SetIndex, and re-added under that value.
                    if (this._dictObjectsCache.ContainsKey(oArgs.oCachedObject.sIndexValue.ToLower()))
                        this._dictObjectsCache.Remove(oArgs.oCachedObject.sIndexValue.ToLower());

                    oArgs.oCachedObject.SetIndex(oArgs.oProperty);

                    this._dictObjectsCache.Add(oArgs.oCachedObject.sIndexValue.ToLower(), oArgs.oCachedObject);
                }

                foreach (dsSeconderyIndex oSI in this._dicSecondaryIndexes)
                {
                    if (oSI.sIndexProp.ToLower() == sKey)
                    {
                        // Rebuilds the old secondary key by joining the old values with "|". For
                        // example, old values "a" and "b" give "a|b". It has to match the key the
                        // object was filed under (GetValueAsString), or the old entry is not removed.
                        string sOldIndex = "";
                        foreach (string sOldValue in oArgs.lstOldValue)
                        {
                            if (!string.IsNullOrEmpty(sOldIndex))
                                sOldIndex += "|";
                            sOldIndex += sOldValue;
                        }

                        // Takes the object out of the list under the old joined key and files it
                        // under its current value.
                        oSI.UpdateValue(sOldIndex, oArgs.oCachedObject);
                    }
                }
            }
            catch (Exception oExp)
            {
                // E.g. the new index value is already cached: the object is then in the cache under
                // no key, which is reported like the errors of the load.
                if (this.evntErrorOccured != null)
                    this.evntErrorOccured(this,
                        new Exception("Cache für AD-Objekte: Fehler beim Reindizieren des Objektes:\n\t" + oArgs.oCachedObject, oExp));
            }
        }

        /// <summary>
        /// Disposes every cached object, empties the primary store and clears each secondary index;
        /// the duplicates table is left as it is.
        /// </summary>
        public void Dispose()
        {
            foreach (var oCachedObect in this._dictObjectsCache.Values)
            {
                oCachedObect.Dispose(true);
            }

            this._dictObjectsCache.Clear();

            if (_dicSecondaryIndexes != null)
                _dicSecondaryIndexes.Dispose();

        }

        /// <summary>
        /// Both dictionaries are emptied first because Init only adds: without this, every reloaded
        /// object would clash with its own earlier entry and land in the duplicates. Unlike
        /// StartInit, this always runs on the calling thread and lets errors propagate.
        /// </summary>
        public void RefreshAll()
        {
            this._dictObjectsCache.Clear();
            
            this._dictDuplicateObjects.Clear();

            this.Init();
        }

        /// <summary>
        /// Verwirft alle Änderungen an den Objekten im Cache.
        /// </summary>
        public void RevertChanges()
        {
            // A copy is walked: reverting an index value re-keys the object in the cache.
            foreach (var oCachedObect in new List<dsCachedObject>(this._dictObjectsCache.Values))
            {
                // Only objects flagged as changed are reverted.
                if (oCachedObect.bHasChaned)
                    oCachedObect.Revert();
            }
        }

        /// <summary>
        /// Does nothing unless some change was reported through oCO_evntCacheObjectChanged.
        /// </summary>
        public void FlushAll()
        {
            if (!this.bHasChanged) return;

            var args = new dsObjectCacheFlushedEventArgs(this);
            foreach (var oCachedObject in this._dictObjectsCache.Values)
            {
                try
                {
                    // Each changed object is flushed separately; a failure is reported and the
                    // loop goes on, so the event below lists only the objects whose Flush
                    // returned.
                    if (oCachedObject.bHasChaned)
                        args.AddFlushedObject(oCachedObject.Flush(true));
                }
                catch (Exception oExp)
                {
                    if (this.evntErrorOccured != null)
                        this.evntErrorOccured(this,
                            new Exception("Cache für AD-Objekte:Fehler beim Flushen des Cached-Objektes:\n\t" +
                                          oCachedObject + "\nFolgefehler möglich, falls der Fehler im allgemeinen und nicht im einzelnen Objekt begründet liegt!", oExp));
                }
            }


            // Set, and the event raised, even if some objects failed to flush.
            this._dtLastFlushed = DateTime.Now;

            if (this.evntObjectsFlushed != null)
                this.evntObjectsFlushed(args);
        }

        /// <summary>
        /// Builds a cached object straight from a DirectoryEntry with the cache's property list;
        /// Dictionary.Add throws when the lowercased key is already present, before any secondary
        /// index is touched.
        /// </summary>
        public void AddRecord(DirectoryEntry oDE, string sIndexValue)
        {
            var oCachedObject = new dsCachedObject(this._sIndexProp, oDE, this._arrProp2Load, sIndexValue);

            var sKey = oCachedObject.sIndexValue;

            this._dictObjectsCache.Add(sKey.ToLower(), oCachedObject);

            foreach (dsSeconderyIndex oSI in this._dicSecondaryIndexes)
            {
                oSI.AddValue(oCachedObject);
            }

            oCachedObject.evntCacheObjectChanged += this.oCO_evntCacheObjectChanged;
        }

        /// <summary>
        /// Wird für Methoden gebraucht, die ein DueryEntry selbst anlegen und dieses dann hinzufügen/löschen müssen
        /// </summary>
        /// <param name="oCachedObject"></param>
        public void AddRecord(dsCachedObject oCachedObject)
        {
            // Files a caller-built object like the other overload does; its key must not be in the
            // cache yet.
            var sKey = oCachedObject.sIndexValue;

            this._dictObjectsCache.Add(sKey.ToLower(), oCachedObject);

            foreach (dsSeconderyIndex oSI in this._dicSecondaryIndexes)
            {
                oSI.AddValue(oCachedObject);
            }

            oCachedObject.evntCacheObjectChanged += this.oCO_evntCacheObjectChanged;
        }

        /// <summary>
        /// Wird nur verwendet, wenn der Cache den Ableser selbst aufrufen muß.
        /// </summary>
        /// <param name="oCachedObject"></param>
        public void Remove(dsCachedObject oCachedObject)
        {
            // Unknown keys are ignored; the lookup uses the object's current index value, so the
            // object must still carry the key it was filed under.
            if (!this._dictObjectsCache.ContainsKey(oCachedObject.sIndexValue.ToLower())) return;

            this._dictObjectsCache.Remove(oCachedObject.sIndexValue.ToLower());
            foreach (dsSeconderyIndex oSI in this._dicSecondaryIndexes)
            {
                oSI.RemoveValue(oCachedObject);
            }
            // From here on, edits of the object no longer re-key the cache.
            oCachedObject.evntCacheObjectChanged -= oCO_evntCacheObjectChanged;
        }

        public bool RecordExists(string sKey)
        {
            // sKey must not be null, because ToLower is called on it.
            return this._dictObjectsCache.ContainsKey(sKey.ToLower());
        }

        public bool ExistsInDuplicates(string sKey)
        {
            // Duplicate keys are stored lowercased while sKey is used as given, so the caller has
            // to pass it in lowercase.
            return this._dictDuplicateObjects.ContainsKey(sKey);
        }

        public override string ToString()
        {
            return this._sCacheName;
        }

        /// <summary>
        /// Picks the cheapest lookup first. An equality on the index property without wildcards
        /// gives a direct lookup; otherwise equalities on secondary index properties give index
        /// lookups; otherwise every cached object is tested. Every candidate still has to satisfy
        /// the whole filter.
        /// </summary>
        public List<dsCachedObject> Select(dsCacheLDAPQueryString oFilter)
        {
            var lstResult = new List<dsCachedObject>();

            // Zunächst Bestimmung aller atomaren Knoten, die angefragt sind
            // Ist einer der einfache gleich-Knoten, so ist das Ergebnis bereits determiniert

            string sIndexPropFilterValue = null;
            bool bSearchForIndexProp = false;
            var lstSecondaryIndex = new List<string[]>();

            foreach (dsCacheLDAPQueryNode oAtomicNode in oFilter.oAtomicNodes.Values)
            {
                // Records whether the index property appears in the filter in any condition at
                // all.
                bSearchForIndexProp = bSearchForIndexProp || (oAtomicNode.sAttribute.ToLower() == this.sIndexProp.ToLower());

                if (oAtomicNode.IsEqualConditionWithoutWildcard)
                {
                    if (oAtomicNode.sAttribute.ToLower() == this.sIndexProp.ToLower())
                        sIndexPropFilterValue = oAtomicNode.sComparableValue;
                    else if (_dicSecondaryIndexes.Contains(oAtomicNode.sAttribute))
                        lstSecondaryIndex.Add(new[] { oAtomicNode.sAttribute, oAtomicNode.sComparableValue });
                }
            }

            // Example: for "(&(cn=abc)(mail=*))" with index "cn", only the object under "abc" is
            // tested, and the result has at most one element.
            if (!string.IsNullOrEmpty(sIndexPropFilterValue))
            {
                var oResult = this[sIndexPropFilterValue];
                if (oResult != null && oFilter.Satisfies(oResult))
                    lstResult.Add(oResult);

                return lstResult;
            }

            if (lstSecondaryIndex.Count > 0)
            {
                // Keyed by sIndexValue so an object found through two secondary conditions appears
                // once; the candidates are the union of the index lists, each checked against the
                // full filter.
                var dicResult = new Dictionary<string, dsCachedObject>();

                foreach (var sFilterComplex in lstSecondaryIndex)
                {
                    // sFilterComplex holds the attribute name and the compared value; the value
                    // has to match the string form under which the index stores objects.
                    foreach (var oResult in this._dicSecondaryIndexes[sFilterComplex[0]][sFilterComplex[1]])
                    {
                        if (!dicResult.ContainsKey(oResult.sIndexValue) && oFilter.Satisfies(oResult))
                            dicResult.Add(oResult.sIndexValue, oResult);
                    }
                }

                lstResult.AddRange(dicResult.Values);

                return lstResult;
            }

            // Full scan; when the index property occurs in the filter in some other form, such as
            // a wildcard, the scan stops at the first match.
            foreach (dsCachedObject oCachedObject in _dictObjectsCache.Values)
            {
                if (oFilter.Satisfies(oCachedObject))
                {
                    lstResult.Add(oCachedObject);
                    if (bSearchForIndexProp)
                        break;
                }
            }


            return lstResult;
        }

        public List<dsCachedObject> Select(string sFilter)
        {
            // Parses the text into a query object and delegates to the other overload.
            List<dsCachedObject> lst = this.Select(new dsCacheLDAPQueryString(sFilter));
            return lst;
        }

        public dsSecondeyIndexCollection SecondaryIndexes
        {
            get { return _dicSecondaryIndexes; }
        }



        #endregion general methods

        /// <summary>
        /// Eine Indexklasse notwendig für eine sekundäre, semantische Struktur im Cache
        /// </summary>
        public class dsSeconderyIndex
        {
            #region definitions
            /// <summary>
            /// Name der indizierten Eigenschaft
            /// </summary>
            private sxCaseInsensitiveString _sIndexName = string.Empty;
            /// <summary>
            /// Indexwerte mit den zugehörigen Objekten
            /// </summary>
            private Dictionary<sxCaseInsensitiveString, List<dsCachedObject>> _dictSeconderyIndex =
                new Dictionary<sxCaseInsensitiveString, List<dsCachedObject>>();

            #endregion definitions

            #region properties

            /// <summary>
            /// Returns the indexed property name as it was given when the index was created.
            /// </summary>
            public string sIndexProp
            {
                get { return _sIndexName.ToString(); }
            }

            #endregion properties

            #region constructors
            /// <summary>
            /// Legt einen sekundären Index für die angegebene Eigenschaft an
            /// </summary>
            /// <param name="sIndexProp">Name der indizierten Eigenschaft</param>
            internal dsSeconderyIndex(sxCaseInsensitiveString sIndexProp)
            {
                _sIndexName = sIndexProp;
            }
            #endregion constructors

            #region general methods
            /// <summary>
            /// Objects without a value for the property are not filed; otherwise the object goes
            /// into the list for its value in string form, and that list is created on first use.
            /// Each call adds the object once more.
            /// </summary>
            internal void AddValue(dsCachedObject oCachedObject)
            {
                string sPropValue = "";
                if (oCachedObject[_sIndexName.ToString()] != null && oCachedObject[_sIndexName.ToString()].lstValues.Count > 0)
                {
                    sPropValue = oCachedObject[_sIndexName.ToString()].GetValueAsString();
                }
                else
                {
                    return;
                }


                if (sPropValue == null) sPropValue = "";

                if (!this._dictSeconderyIndex.ContainsKey(sPropValue))
                {
                    this._dictSeconderyIndex.Add(sPropValue, new List<dsCachedObject>());
                }

                this._dictSeconderyIndex[sPropValue].Add(oCachedObject);
            }

            /// <summary>
            /// sOldValue must be the key the object was filed under before the change.
            /// </summary>
            internal void UpdateValue(string sOldValue, dsCachedObject oCachedObject)
            {
                // An object that had no value is not filed yet, but is filed under its new one.
                RemoveValue(sOldValue, oCachedObject);

                AddValue(oCachedObject);
            }

            /// <summary>
            /// Takes the object out of the entry of its current value.
            /// </summary>
            internal void RemoveValue(dsCachedObject oCachedObject)
            {
                // Uses the object's current value, so it has to be called before that value
                // changes.
                if (oCachedObject[_sIndexName.ToString()] == null) return;

                RemoveValue(oCachedObject[_sIndexName.ToString()].GetValueAsString(), oCachedObject);
            }

            private void RemoveValue(string sValue, dsCachedObject oCachedObject)
            {
                // Lists left empty are dropped, so every key that is present holds at least one
                // object.
                if (!this._dictSeconderyIndex.ContainsKey(sValue)) return;

                var lstCachedObjects = this[sValue];
                if (lstCachedObjects.Remove(oCachedObject) && lstCachedObjects.Count == 0)
                    this._dictSeconderyIndex.Remove(sValue);
            }


            /// <summary>
            /// A missing value returns a new empty list that is not stored, while a present one
            /// returns the live list held by the index; null is treated like an empty string.
            /// </summary>
            public List<dsCachedObject> this[string sPropValue]
            {
                get
                {

                    if (sPropValue == null) sPropValue = "";
                    if (!this._dictSeconderyIndex.ContainsKey(sPropValue))
                        return new List<dsCachedObject>();

                    return this._dictSeconderyIndex[sPropValue];
                }
            }

            public void Dispose()
            {
                this._dictSeconderyIndex.Clear();
            }
            #endregion general methods
        }

        /// <summary>
        /// The collection returns itself as its own enumerator, so only one walk can run at a time.
        /// GetEnumerator resets the shared cursor, and Current, MoveNext and Reset need
        /// GetEnumerator to have been called first.
        /// </summary>
        public class dsSecondeyIndexCollection : IEnumerable, IEnumerator
        {
            private Dictionary<sxCaseInsensitiveString, dsSeconderyIndex> _dicSecondaryIndex;
            private IEnumerator _enuCurrentEnumerator;

            internal dsSecondeyIndexCollection()
            {
                this._dicSecondaryIndex = new Dictionary<sxCaseInsensitiveString, dsSeconderyIndex>();
            }

            /// <summary>
            /// Duplicate names and the primary index property are skipped; the primary name is
            /// compared lowercased, so it must not be null.
            /// </summary>
            internal dsSecondeyIndexCollection(IEnumerable<string> arrProperties, string sPrimaryIndex)
            {
                this._dicSecondaryIndex = new Dictionary<sxCaseInsensitiveString, dsSeconderyIndex>();
                if (arrProperties == null) return;

                foreach (var oProperty in arrProperties)
                {
                    if (!_dicSecondaryIndex.ContainsKey(oProperty) && sPrimaryIndex.ToLower() != oProperty.ToLower())
                    {
                        _dicSecondaryIndex.Add(oProperty, new dsSeconderyIndex(oProperty));
                    }
                }
            }

            /// <summary>
            /// Throws for a property that has no secondary index; Select checks Contains first.
            /// </summary>
            public dsSeconderyIndex this[sxCaseInsensitiveString sAttributeName]
            {
                get
                {
                    if (!this._dicSecondaryIndex.ContainsKey(sAttributeName))
                        throw new Exception("Das Indexattribut '" + sAttributeName + "' ist nicht mitgecached.");

                    dsSeconderyIndex oResult = this._dicSecondaryIndex[sAttributeName];

                    return oResult;

                }
            }

            public int iSecondaryIndexesCount
            {
                get { return this._dicSecondaryIndex.Count; }
            }

            public bool Contains(string sAttributeName)
            {
                return this._dicSecondaryIndex.ContainsKey(sAttributeName);
            }



            #region IEnumerator Members

            public object Current
            {
                get
                {
                    return this._enuCurrentEnumerator.Current;
                }
            }

            public bool MoveNext()
            {
                return this._enuCurrentEnumerator.MoveNext();
            }

            public void Reset()
            {
                this._enuCurrentEnumerator.Reset();
            }

            #endregion

            #region IEnumerable Members

            public IEnumerator GetEnumerator()
            {
                this._enuCurrentEnumerator = this._dicSecondaryIndex.Values.GetEnumerator();

                return this;
            }

            #endregion

            #region Methods
            /// <summary>
            /// Clears each index through its own enumeration, so this must not run inside another
            /// walk of the same collection.
            /// </summary>
            public void Dispose()
            {
                foreach (dsSeconderyIndex oCI in this)
                {
                    oCI.Dispose();
                }

                this._dicSecondaryIndex.Clear();
            }
            #endregion methods
        }
    }
}
