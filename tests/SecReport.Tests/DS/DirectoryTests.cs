using System;
using System.Security.Principal;
using CalnoRix.DS;
using CalnoRix.DS.Cache;
using Xunit;

namespace SecReport.Tests.DS
{
    // L9 domains, accounts and group expansion, DN parsing and the AD settings lines
    public class DirectoryTests
    {
        [Fact]
        public void L9_DomainsCache_StartsFromTheTrustList()
        {
            // The domain list comes from DsEnumerateDomainTrusts, which this host lacks: the
            // start fails with the trust-list error instead of an empty list.
            Exception oExp = Assert.ThrowsAny<Exception>(() => dsCache.Domains.GetDomain("corp"));
            Exception oInner = oExp;
            while (oInner.InnerException != null && !oInner.Message.Contains("[InitData]")) oInner = oInner.InnerException;
            Assert.Contains("[InitData]", oInner.Message);
        }

        [Fact]
        public void UnknownAccountsCache_ResolvesEachSidOnce()
        {
            dsUnknownAccount oAdmins = dsCache.UnkownAccountsCache.GetAccount(new SecurityIdentifier("S-1-5-32-544"));
            Assert.Same(oAdmins, dsCache.UnkownAccountsCache.GetAccount(new SecurityIdentifier("S-1-5-32-544"), "SRV1", "CORP"));
            Assert.Equal("Administrators", oAdmins.sAccountName);
            Assert.Equal(@"BUILTIN\Administrators", oAdmins.sLogonName);
            Assert.True(oAdmins.bIsGroupOrAlias);
            Assert.True(oAdmins.bIsBuiltIn);
            Assert.False(oAdmins.bIsDomainMember);

            SecurityIdentifier oUnknown = new SecurityIdentifier("S-1-5-21-1-2-3-500");
            Assert.ThrowsAny<Exception>(() => dsCache.UnkownAccountsCache.GetAccount(oUnknown));
            Assert.ThrowsAny<Exception>(() => new dsSIDHistoryCache().GetAccount(oUnknown, null, null));
        }

        [Fact]
        public void GroupExpander_CachesLocalGroupAndRejectsNull()
        {
            dsUnknownAccount oUsers = dsCache.UnkownAccountsCache.GetAccount(new SecurityIdentifier("S-1-5-32-545"));
            dsCache.GroupExpander.ClearCache();
            // WinNT membership is not readable here: the first expansion fails naming the group,
            // the group is cached empty so a later call does not recurse or retry.
            Exception oExp = Assert.ThrowsAny<Exception>(() => dsCache.GroupExpander.ExpandGroup(oUsers, true, true));
            Assert.Equal(oUsers.sAccountName, oExp.Message);
            Assert.Empty(dsCache.GroupExpander.ExpandGroup(oUsers, true, true));
            dsCache.GroupExpander.ClearCache();
            // Not expanding the local group does not stop a later call from expanding it, and the
            // show-self flag gives its own cache entry.
            Assert.Empty(dsCache.GroupExpander.ExpandGroup(oUsers, false, true));
            Assert.ThrowsAny<Exception>(() => dsCache.GroupExpander.ExpandGroup(oUsers, true, true));
            Assert.ThrowsAny<Exception>(() => dsCache.GroupExpander.ExpandGroup(oUsers, true, true, true));
            dsCache.GroupExpander.ClearCache();
            Assert.Contains("Input account cannot be null", Assert.ThrowsAny<Exception>(() => dsCache.GroupExpander.ExpandGroup(null, true, true)).Message);
        }

        [Fact]
        public void DistinguishedNames_AreParsed()
        {
            Assert.Equal("corp.example/Sales/john, jr", dsHelper.ParseDN(@"LDAP://dc1.corp.example/CN=john\, jr,OU=Sales,DC=corp,DC=example"));
            Assert.Equal("a.b", dsHelper.ParseDN("LDAP://DC=a,DC=b"));
            Assert.Equal("OU=Sales,DC=corp,DC=example", dsOU.GetOUPathFromDistinguishedName("CN=john,OU=Sales,DC=corp,DC=example"));
            Assert.Equal("OU=Corp,DC=x", dsOU.GetOUPathFromDistinguishedName("OU=Sales,OU=Corp,DC=x"));
            Assert.ThrowsAny<Exception>(() => dsOU.GetOUPathFromDistinguishedName("CN=john,CN=Users,DC=x"));
            Assert.Equal("LDAP://corp.example/OU=Sales,DC=corp,DC=example", dsOU.GetLDAPPathFromDN("OU=Sales,DC=corp,DC=example"));
            Assert.Null(dsOU.GetLDAPPathFromDN("CN=john"));
        }

        [Fact]
        public void ObjectTypes_MapClassesAndMasks()
        {
            Assert.Equal(e_ADType.Computer, dsHelper.GetADType("Computer"));
            Assert.Equal(e_ADType.OU, dsHelper.GetADType("organizationalUnit"));
            Assert.Equal(e_ADType.Domain, dsHelper.GetADType("domainDNS"));
            Assert.Equal(e_ADType.Other, dsHelper.GetADType("contact"));
            Assert.True(dsHelper.IsSpecificType(e_ADType.eObj_Users));
            Assert.False(dsHelper.IsSpecificType(e_ADType.aObjTrustee));
            Assert.False(dsHelper.IsSpecificType(e_ADType.CANCEL));
            Assert.Equal(e_ADType.aObjTrustee, e_ADType.aObjTrustee & (e_ADType.USER | e_ADType.eObj_Groups | e_ADType.Machine));
            Assert.Equal(e_ADType.eObj_AllTypes, e_ADType.eObj_AllTypes & e_ADType.ALL);
        }

        [Fact]
        public void ConfigParam_SplitsStoredLine()
        {
            dsADGeneralConfigParam oParam = new dsADGeneralConfigParam("Timeout=30;60");
            Assert.Equal("Timeout", oParam.sParamName);
            Assert.Equal(new[] { "30", "60" }, oParam.arrParamValues);
            Assert.Null(oParam.sLastError);
            Assert.Empty(new dsADGeneralConfigParam("Flag=NULL").arrParamValues);
            Assert.Empty(new dsADGeneralConfigParam("Flag").arrParamValues);
            Assert.NotNull(new dsADGeneralConfigParam("=x").sLastError);
        }
    }
}
