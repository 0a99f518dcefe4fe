using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using CalnoRix.DS.Cache;
using Xunit;

namespace SecReport.Tests.DS
{
    // L9 object cache over LDAP, against the test domain controller of tests/dc/samba-dc.sh
    // (CORP.EXAMPLE; the password is that script's test data).
    public class DomainControllerTests
    {
        private const string ROOT = "LDAP://corp.example/DC=corp,DC=example";
        private const string ADMIN = "Administrator@corp.example";
        private const string ADMIN_PASSWORD = "Passw0rd!Test";

        [Fact]
        public void L9_ObjectsCache_LoadsSelectsAndFlushesOverLdap()
        {
            using (DirectoryEntry oRoot = new DirectoryEntry(ROOT, ADMIN, ADMIN_PASSWORD))
            {
                dsObjectsCache oCache = new dsObjectsCache(false, "dc-users", "sAMAccountName", new[] { "cn", "givenName", "memberOf" },
                    oRoot, "(&(objectCategory=person)(objectClass=user))", SearchScope.Subtree, null, new[] { "memberOf" });

                Assert.NotNull(oCache["ALICE"]);
                Assert.Equal("Alice Smith", oCache["alice"]["cn"].GetValueAsString());
                string[] arrResearchers = oCache.Select("(memberOf=CN=Researchers,OU=Research,DC=corp,DC=example)")
                    .Select(o => o.sIndexValue.ToLower()).OrderBy(s => s).ToArray();
                Assert.Equal(new[] { "alice", "bob" }, arrResearchers);
                Assert.Equal("bob", oCache.Select("(&(cn=b*)(!(memberOf=*Admins*)))").Single().sIndexValue);

                // A multi-valued secondary index key is the values joined with '|'; an edit moves
                // the object from the old key to the new one.
                dsCachedObject oAdmin = oCache["administrator"];
                string sOldKey = oAdmin["memberOf"].GetValueAsString();
                Assert.True(oAdmin["memberOf"].lstValues.Count > 1);
                oAdmin["memberOf"].Remove(oAdmin["memberOf"].lstValues[0]);
                Assert.Empty(oCache.SecondaryIndexes["memberOf"][sOldKey]);
                Assert.Same(oAdmin, oCache.SecondaryIndexes["memberOf"][oAdmin["memberOf"].GetValueAsString()].Single());
                // A second edit moves it on from the key of the first.
                string sFirstKey = oAdmin["memberOf"].GetValueAsString();
                oAdmin["memberOf"].Remove(oAdmin["memberOf"].lstValues[0]);
                Assert.Empty(oCache.SecondaryIndexes["memberOf"][sFirstKey]);
                Assert.Same(oAdmin, oCache.SecondaryIndexes["memberOf"][oAdmin["memberOf"].GetValueAsString()].Single());
                // A value set after the property was emptied is filed again.
                oAdmin["memberOf"].ClearValues();
                oAdmin["memberOf"].SetValue("CN=Test");
                Assert.Same(oAdmin, oCache.Select("(memberOf=CN=Test)").Single());

                // A removed object, or two objects with one index value, leave the secondary
                // indexes too.
                oCache.Remove(oCache["bob"]);
                Assert.Equal("alice", oCache.Select("(memberOf=CN=Researchers,OU=Research,DC=corp,DC=example)").Single().sIndexValue);
                dsObjectsCache oDupes = new dsObjectsCache("dc-dupes");
                oDupes.oRootDE = oRoot;
                oDupes.sIndexProp = "userAccountControl";
                oDupes.sFilter = "(|(sAMAccountName=alice)(sAMAccountName=bob))";
                oDupes.colSecondaryIndexes = new[] { "sAMAccountName" };
                oDupes.Init();
                Assert.True(oDupes.ExistsInDuplicates("512"));
                Assert.Empty(oDupes.dictObjectsCache);
                Assert.Empty(oDupes.Select("(sAMAccountName=alice)"));
                Assert.Empty(oDupes.Select("(sAMAccountName=bob)"));
            }

            // An entry the caller binds itself (Mono's search results lose their connection once
            // the search is disposed): the edit is written and the flush reported.
            dsObjectsCache oEdit = new dsObjectsCache("dc-edit");
            oEdit.sIndexProp = "sAMAccountName";
            oEdit.arrPropertiesInCache = new[] { "givenName" };
            List<dsObjectCacheFlushedEventArgs> lstFlushed = new List<dsObjectCacheFlushedEventArgs>();
            dsObjectsCache.dlgObjectsCacheFlushed oFlushed = e => { if (e.oObjectCacheInstance == oEdit) lstFlushed.Add(e); };
            dsCache.AddObjectsCacheInstance(oEdit);
            dsCache.evntObjectsCacheFlushed += oFlushed;
            DirectoryEntry oAliceDE = new DirectoryEntry("LDAP://corp.example/CN=Alice Smith,OU=Research,DC=corp,DC=example", ADMIN, ADMIN_PASSWORD);
            try
            {
                oEdit.AddRecord(oAliceDE, "alice");
                dsCachedObject oAlice = oEdit["alice"];
                Assert.Equal("Alice", oAlice["givenName"].GetValueAsString());
                oAlice["givenName"].SetValue("Alicia");
                oEdit.FlushAll();

                Assert.Single(lstFlushed);
                Assert.Same(oAlice, lstFlushed[0].lstObjectFlushed.Single().oCachedObject);
                Assert.False(oAlice.bHasChaned);
                Assert.False(oAlice["givenName"].bHasChanged);
                Assert.NotEqual(DateTime.MinValue, oAlice["givenName"].dtLastFlushed);
                using (DirectoryEntry oCheck = new DirectoryEntry(oAliceDE.Path, ADMIN, ADMIN_PASSWORD))
                    Assert.Equal("Alicia", Convert.ToString(oCheck.Properties["givenName"].Value));

                // After the flush, Revert returns to the flushed values, not to those of the load.
                oAlice["givenName"].SetValue("Ally");
                oAlice.Revert();
                Assert.Equal("Alicia", oAlice["givenName"].GetValueAsString());
            }
            finally
            {
                dsCache.evntObjectsCacheFlushed -= oFlushed;
                using (DirectoryEntry oReset = new DirectoryEntry(oAliceDE.Path, ADMIN, ADMIN_PASSWORD))
                {
                    oReset.Properties["givenName"].Value = "Alice";
                    oReset.CommitChanges();
                }
                dsCache.RemoveCacheInstance("dc-edit");
            }
        }
    }
}
