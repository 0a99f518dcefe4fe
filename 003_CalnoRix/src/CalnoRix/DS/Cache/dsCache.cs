/*
 * Keeps process-wide directory caches in static state: four helper caches that are each created on
 * first access, plus a dictionary of named object caches. Callers add object caches through
 * AddObjectsCacheInstance. Each new cache's error, change, flush and init-done events are then
 * wired to private handlers that re-raise them through this class's static events, so a listener
 * subscribes once here rather than on every cache. RemoveCacheInstance disposes a cache and drops
 * it from the dictionary.
 */
namespace CalnoRix.DS.Cache
{
    using System;
    using System.Collections.Generic;
    using System.DirectoryServices;
    using static dsObjectsCache;
    /// <summary>
    /// dsCache
    /// </summary>
    public class dsCache
    {
        /// <summary>
        /// Privates
        /// </summary>
        ////////////////////////////////////////////////////
        /// Privates
        private static dsCache oInstance = new dsCache();
        /// <summary>
        /// Stays null until the matching property is first read, which then creates it.
        /// </summary>
        private static dsGroupExpanderCache oGroupExpanderCache = null;
        private static dsUnkownAccountsCache oUnkownAccountsCache = null;
        private static dsDomainsCache oDomainsCache = null;
        private static dsForestSchemeCache oSchemeCache = null;
        /// <summary>
        /// Uses the default string comparer, so cache names are matched case-sensitively; "Users"
        /// and "users" are separate entries.
        /// </summary>
        private static Dictionary<string, dsObjectsCache> dicObjectsCache = new Dictionary<string, dsObjectsCache>();
        ////////////////////////////////////////////////////

        /// <summary>
        /// Events
        /// </summary>
        ////////////////////////////////////////////////////
        /// Events
        public static event dlgObjectCacheErrorOccured evntObjectsCacheErrorOccured = null;
        /// <summary>
        /// These static events, together with the error event above, carry the same-named events of
        /// every cache registered here; a forward is skipped when no one has subscribed.
        /// </summary>
        public static event dlgObjectsCacheFlushed evntObjectsCacheFlushed = null;
        public static event dlgObjectsCachesChanged evntObjectsCacheChanged = null;
        public static event dlgObjectsCacheInitDone evntObjectsCacheInitDone = null;
        ////////////////////////////////////////////////////

        /// <summary>
        /// CTor
        /// </summary>
        ////////////////////////////////////////////////////
        /// CTor
        private dsCache()
        {
        }
        ////////////////////////////////////////////////////

        /// <summary>
        /// Properties
        /// </summary>
        ////////////////////////////////////////////////////
        /// Properties
        public static dsUnkownAccountsCache UnkownAccountsCache
        {
            get
            {
                // The first read creates the cache and later reads return that same instance, so
                // all callers share one cache.
                if (oUnkownAccountsCache == null)
                    oUnkownAccountsCache = new dsUnkownAccountsCache();
                return oUnkownAccountsCache;
            }
        }

        public static dsDomainsCache Domains
        {
            get
            {
                if (oDomainsCache == null)
                    oDomainsCache = new dsDomainsCache();
                return oDomainsCache;
            }
        }

        public static dsGroupExpanderCache GroupExpander
        {
            get
            {
                if (oGroupExpanderCache == null)
                    oGroupExpanderCache = new dsGroupExpanderCache();
                return oGroupExpanderCache;
            }
        }

        public static dsForestSchemeCache SchemeCache
        {
            get
            {
                if (oSchemeCache == null)
                    oSchemeCache = new dsForestSchemeCache();
                return oSchemeCache;
            }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy. A cache added directly through it gets no event
        /// forwarding, and a null value placed here is why RemoveCacheInstance checks for null.
        /// </summary>
        public static Dictionary<string, dsObjectsCache> ObjectsCacheDictionary { get { return dicObjectsCache; } }
        ////////////////////////////////////////////////////

        /// <summary>
        /// Methods
        /// </summary>
        ////////////////////////////////////////////////////
        /// Methods
        /// <summary>
        /// Add cache instances
        /// </summary>
        public static dsObjectsCache AddObjectsCacheInstance(bool bAsync, string sCacheName, string sIndexProperty, string[] arrPropertiesToLoad, DirectoryEntry oRoot)
        {
            // An existing name wins: the new arguments are ignored and the first cache comes back.
            // For example, adding "Users" with filter A and then with filter B returns the filter
            // A cache both times.
            if (!dicObjectsCache.ContainsKey(sCacheName))
            {
                // The cache is built before its events are wired, so any event it raises while its
                // constructor runs is not forwarded.
                dsObjectsCache oObjectsCache = new dsObjectsCache(bAsync, sCacheName, sIndexProperty, arrPropertiesToLoad, oRoot);
                dicObjectsCache.Add(sCacheName, oObjectsCache);
                RegisterObjectCacheForEvents(oObjectsCache);
                return oObjectsCache;
            }
            return dicObjectsCache[sCacheName];
        }

        /// <summary>
        /// Same as the overload above, adding a search filter.
        /// </summary>
        public static dsObjectsCache AddObjectsCacheInstance(bool bAsync, string sCacheName, string sIndexProperty, string[] arrPropertiesToLoad, DirectoryEntry oRoot, string sFilter)
        {
            if (!dicObjectsCache.ContainsKey(sCacheName))
            {
                dsObjectsCache oObjectsCache = new dsObjectsCache(bAsync, sCacheName, sIndexProperty, arrPropertiesToLoad, oRoot, sFilter);
                dicObjectsCache.Add(sCacheName, oObjectsCache);
                RegisterObjectCacheForEvents(oObjectsCache);
                return oObjectsCache;
            }
            return dicObjectsCache[sCacheName];
        }

        /// <summary>
        /// Same again, adding the search scope.
        /// </summary>
        public static dsObjectsCache AddObjectsCacheInstance(bool bAsync, string sCacheName, string sIndexProperty, string[] arrPropertiesToLoad, DirectoryEntry oRoot, string sFilter, SearchScope eSearchScope)
        {
            if (!dicObjectsCache.ContainsKey(sCacheName))
            {
                dsObjectsCache oObjectsCache = new dsObjectsCache(bAsync, sCacheName, sIndexProperty, arrPropertiesToLoad, oRoot, sFilter, eSearchScope);
                dicObjectsCache.Add(sCacheName, oObjectsCache);
                RegisterObjectCacheForEvents(oObjectsCache);
                return oObjectsCache;
            }
            return dicObjectsCache[sCacheName];
        }

        /// <summary>
        /// Same again, adding a list of OUs passed to the cache as lstExcludeOUs.
        /// </summary>
        public static dsObjectsCache AddObjectsCacheInstance(bool bAsync, string sCacheName, string sIndexProperty, string[] arrPropertiesToLoad, DirectoryEntry oRoot, string sFilter, SearchScope eSearchScope, List<string> lstExcludeOUs)
        {
            if (!dicObjectsCache.ContainsKey(sCacheName))
            {
                dsObjectsCache oObjectsCache = new dsObjectsCache(bAsync, sCacheName, sIndexProperty, arrPropertiesToLoad, oRoot, sFilter, eSearchScope, lstExcludeOUs);
                dicObjectsCache.Add(sCacheName, oObjectsCache);
                RegisterObjectCacheForEvents(oObjectsCache);
                return oObjectsCache;
            }
            return dicObjectsCache[sCacheName];
        }

        /// <summary>
        /// Same again, adding secondary indexes for the cache.
        /// </summary>
        public static dsObjectsCache AddObjectsCacheInstance(bool bAsync, string sCacheName, string sIndexProperty, string[] arrPropertiesToLoad, DirectoryEntry oRoot, string sFilter, SearchScope eSearchScope, List<string> lstExcludeOUs, IEnumerable<string> arrSecondaryIndexes)
        {
            if (!dicObjectsCache.ContainsKey(sCacheName))
            {
                dsObjectsCache oObjectsCache = new dsObjectsCache(bAsync, sCacheName, sIndexProperty, arrPropertiesToLoad, oRoot, sFilter, eSearchScope, lstExcludeOUs, arrSecondaryIndexes);
                dicObjectsCache.Add(sCacheName, oObjectsCache);
                RegisterObjectCacheForEvents(oObjectsCache);
                return oObjectsCache;
            }
            return dicObjectsCache[sCacheName];
        }

        /// <summary>
        /// Takes an already built cache, keyed by its sCacheName. Unlike the other overloads, a
        /// duplicate name throws instead of returning the existing cache.
        /// </summary>
        public static dsObjectsCache AddObjectsCacheInstance(dsObjectsCache oObjectCache)
        {
            if (!dicObjectsCache.ContainsKey(oObjectCache.sCacheName))
            {
                dicObjectsCache.Add(oObjectCache.sCacheName, oObjectCache);
                RegisterObjectCacheForEvents(oObjectCache);
                return oObjectCache;
            }
            throw new Exception("Objects cache instance already exists");
        }

        /// <summary>
        /// An unknown name returns quietly, so calling this twice for the same name is harmless.
        /// </summary>
        public static void RemoveCacheInstance(string sCacheName)
        {
            if (!dicObjectsCache.ContainsKey(sCacheName)) return;
            // A null entry is removed without a Dispose call.
            if (dicObjectsCache[sCacheName] != null)
                dicObjectsCache[sCacheName].Dispose();
            dicObjectsCache.Remove(sCacheName);
        }

        /// Event registration
        private static void RegisterObjectCacheForEvents(dsObjectsCache oCache)
        {
            // Only new keys reach this method, so each cache added through this class gets exactly
            // one set of these forwarding handlers.
            oCache.evntErrorOccured += new dlgObjectCacheErrorOccured(OnErrorOccured); // error occured
            oCache.evntObjectsChanged += new dlgObjectsCachesChanged(OnCacheChanged); // cache changed
            oCache.evntObjectsFlushed += new dlgObjectsCacheFlushed(OnCacheFlushed); // cache flushed
            oCache.evntObjectsCacheInitializationDone += new dlgObjectsCacheInitDone(OnInitDone); // Init done
        }

        private static void OnInitDone(dsObjectsCache oCacheSender, bool bSuccess)
        {
            // Checking for null avoids invoking an event with no subscribers, which would throw.
            if (evntObjectsCacheInitDone != null)
                evntObjectsCacheInitDone(oCacheSender, bSuccess);
        }

        private static void OnCacheFlushed(dsObjectCacheFlushedEventArgs e)
        {
            // Passes the flush arguments on unchanged.
            if (evntObjectsCacheFlushed != null)
                evntObjectsCacheFlushed(e);
        }

        private static void OnCacheChanged(dsObjectCacheChangedEventArgs e)
        {
            // Passes the change arguments on unchanged.
            if (evntObjectsCacheChanged != null)
                evntObjectsCacheChanged(e);
        }

        private static void OnErrorOccured(dsObjectsCache oCacheSender, Exception ex)
        {
            // Forwards the sending cache and its exception. With no subscriber, the error is not
            // reported anywhere by this class.
            if (evntObjectsCacheErrorOccured != null)
                evntObjectsCacheErrorOccured(oCacheSender, ex);
        }
        ////////////////////////////////////////////////////
    }
}
