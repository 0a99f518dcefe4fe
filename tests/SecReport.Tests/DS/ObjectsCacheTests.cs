using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Threading;
using CalnoRix.DS.Cache;
using CalnoRix.General;
using Xunit;

namespace SecReport.Tests.DS
{
    // L9 object cache: LDAP-filter search over cached objects, index changes, change/flush events
    public class ObjectsCacheTests
    {
        private static dsObjectsCache NewCache(string sName, params string[] arrNames)
        {
            dsObjectsCache oCache = new dsObjectsCache(sName);
            oCache.sIndexProp = "cn";
            foreach (string s in arrNames)
                oCache.AddRecord(new dsCachedObject("cn", new DirectoryEntry("LDAP://localhost:1/CN=" + s + ",DC=test"), null, s));
            return oCache;
        }

        private static string[] Names(List<dsCachedObject> lst)
        {
            return lst.Select(o => o.sIndexValue).OrderBy(s => s, StringComparer.Ordinal).ToArray();
        }

        private static string[] Matching(dsObjectsCache oCache, string sFilter)
        {
            dsCacheLDAPQueryString oFilter = new dsCacheLDAPQueryString(sFilter);
            return Names(oCache.dictObjectsCache.Values.Where(o => oFilter.Satisfies(o)).ToList());
        }

        [Fact]
        public void Filters_ParseAndMatchCachedObjects()
        {
            dsObjectsCache oCache = NewCache("match", "Max", "Maria", "Bob", "a*b");

            Assert.Equal(new[] { "Maria", "Max" }, Matching(oCache, "(cn=ma*)"));
            Assert.Equal(new[] { "Maria" }, Matching(oCache, "(&(cn=M*)(!(cn=max)))"));
            Assert.Equal(new[] { "Bob", "Maria" }, Matching(oCache, "(|(cn=Bob)(cn=*ia))"));
            Assert.Equal(new[] { "Maria" }, Matching(oCache, "(cn=m*r*a)"));
            Assert.Equal(new[] { "a*b" }, Matching(oCache, "(cn=a\\2ab)"));
            Assert.Equal(new[] { "Maria", "Max" }, Matching(oCache, "(cn>=C)"));
            Assert.Empty(Matching(oCache, "(mail=*)"));
            Assert.Equal(4, Matching(oCache, "(!mail=*)").Length);

            // Select: an exact index value is looked up by key; any other condition on the index
            // attribute expects one object and stops at the first match.
            Assert.Equal(new[] { "Bob" }, Names(oCache.Select("(cn=BOB)")));
            Assert.Single(oCache.Select("(cn=ma*)"));
            Assert.Empty(oCache.Select("(&(cn=Bob)(mail=*))"));
        }

        [Fact]
        public void Select_RejectsMalformedFilters()
        {
            dsObjectsCache oCache = NewCache("malformed", "Max");
            Assert.Throws<InvalidLDAPStringException>(() => oCache.Select("(&(cn=a)"));
            Assert.Throws<InvalidLDAPStringException>(() => oCache.Select("(cn=a)(cn=b)"));
            Assert.Throws<InvalidLDAPStringException>(() => oCache.Select("(!(cn=a)(cn=b))"));
            Assert.Throws<InvalidLDAPStringException>(() => oCache.Select("(=a)"));
        }

        [Fact]
        public void IndexChange_ReindexesAndIsRelayedByDsCache()
        {
            dsObjectsCache oCache = NewCache("reindex-" + Guid.NewGuid(), "Max", "Bob");
            dsCache.AddObjectsCacheInstance(oCache);
            List<dsObjectCacheChangedEventArgs> lstEvents = new List<dsObjectCacheChangedEventArgs>();
            List<Exception> lstErrors = new List<Exception>();
            dsObjectsCache.dlgObjectsCachesChanged oHandler = e => { if (e.oObjectCache == oCache) lstEvents.Add(e); };
            dsCache.evntObjectsCacheChanged += oHandler;
            try
            {
                dsCachedObject oMax = oCache["max"];
                oMax["cn"].SetValue("Maximilian");

                Assert.Single(lstEvents);
                Assert.Equal(e_PropertyOperation.VALUE_SET, lstEvents[0].eOperation);
                Assert.Same(oMax, lstEvents[0].oCachedObject);
                Assert.True(oCache.bHasChanged);
                Assert.True(oMax.bHasChaned);
                Assert.Null(oCache["Max"]);
                Assert.Same(oMax, oCache["MAXIMILIAN"]);
                oCache.Remove(oMax);
                Assert.False(oCache.RecordExists("maximilian"));

                oCache["bob"]["cn"].Add("Robert");
                oCache.RevertChanges();
                Assert.Equal(new[] { "Bob" }, oCache["bob"]["cn"].lstValues.ToArray());
                Assert.False(oCache["bob"].bHasChaned);

                // A new index value that is already cached cannot be reindexed: that is reported.
                oCache.AddRecord(new dsCachedObject("cn", new DirectoryEntry("LDAP://localhost:1/CN=Eve,DC=test"), null, "Eve"));
                oCache.evntErrorOccured += (c, e) => lstErrors.Add(e);
                oCache["eve"]["cn"].SetValue("Bob");
                Assert.Single(lstErrors);
                Assert.Contains("CN=Eve,DC=test", lstErrors[0].Message);
            }
            finally
            {
                dsCache.evntObjectsCacheChanged -= oHandler;
                dsCache.RemoveCacheInstance(oCache.sCacheName);
            }
        }

        [Fact]
        public void AsyncInit_ReportsAFailedSearch()
        {
            dsObjectsCache oCache = new dsObjectsCache("async-" + Guid.NewGuid());
            oCache.sIndexProp = "cn";
            oCache.oRootDE = new DirectoryEntry("LDAP://localhost:1/DC=test");
            Exception oError = null;
            ManualResetEvent oReported = new ManualResetEvent(false);
            oCache.evntErrorOccured += (c, e) => { oError = e; oReported.Set(); };

            // No directory listens there: the search fails on the load's own thread.
            oCache.StartInit(true);

            Assert.True(oReported.WaitOne(10000));
            Assert.Contains("LDAP://localhost:1/DC=test", oError.Message);
        }

        [Fact]
        public void FlushAll_ReportsObjectsThatCannotBeWritten()
        {
            dsObjectsCache oCache = NewCache("flush-" + Guid.NewGuid(), "Max");
            dsCache.AddObjectsCacheInstance(oCache);
            List<Exception> lstErrors = new List<Exception>();
            List<dsObjectCacheFlushedEventArgs> lstFlushed = new List<dsObjectCacheFlushedEventArgs>();
            dsObjectsCache.dlgObjectCacheErrorOccured oError = (c, e) => { if (c == oCache) lstErrors.Add(e); };
            dsObjectsCache.dlgObjectsCacheFlushed oFlushed = e => { if (e.oObjectCacheInstance == oCache) lstFlushed.Add(e); };
            dsCache.evntObjectsCacheErrorOccured += oError;
            dsCache.evntObjectsCacheFlushed += oFlushed;
            try
            {
                oCache.FlushAll();
                Assert.Empty(lstFlushed);

                oCache["max"]["cn"].SetValue("Maxi");
                oCache.FlushAll();

                // No directory here: the write fails, the error names the object, the summary
                // event lists no flushed object and the change stays pending.
                Assert.Single(lstErrors);
                Assert.Contains("CN=Max,DC=test", lstErrors[0].Message);
                Assert.Single(lstFlushed);
                Assert.Empty(lstFlushed[0].lstObjectFlushed);
                Assert.True(oCache["maxi"].bHasChaned);
            }
            finally
            {
                dsCache.evntObjectsCacheErrorOccured -= oError;
                dsCache.evntObjectsCacheFlushed -= oFlushed;
                dsCache.RemoveCacheInstance(oCache.sCacheName);
            }
        }
    }
}
