using System;
using System.IO;
using System.Linq;
using System.Threading;
using EvlaRen;
using Xunit;

namespace SecReport.Tests.Install
{
    // E1: ucPostCheckProgress.InitChecks runs sxPostCheck checks and reports through evtChecksFinished
    [Collection("Install")]
    public class PostCheckTests
    {
        internal static ucPostCheckProgress.e_ChecksStatus RunChecks(ucPostCheckProgress oControl, params sxPostCheck[] arrChecks)
        {
            ucPostCheckProgress.e_ChecksStatus eStatus = ucPostCheckProgress.e_ChecksStatus.Success;
            ManualResetEvent oDone = new ManualResetEvent(false);
            oControl.evtChecksFinished += s => { eStatus = s; oDone.Set(); };
            oControl.InitChecks(arrChecks, "SR");
            Assert.True(oDone.WaitOne(60000), "evtChecksFinished was not raised");
            return eStatus;
        }

        internal static string UnusedUrl()
        {
            return "http://localhost:" + SecReport.Tests.Web.WebSites.FreePort() + "/SecReportWebSrv.asmx";
        }

        [Fact]
        public void E1_WritableFolder_Success()
        {
            string sDir = Path.Combine(Path.GetTempPath(), "E1_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDir);
            try
            {
                sxPostCheck oCheck = new sxPostCheck(sxPostCheck.e_CheckType.typFolderPermission, "Folder", sDir, sxPostCheck.e_CheckPermissionType.typReadWrite);
                using (ucPostCheckProgress oControl = new ucPostCheckProgress())
                {
                    Assert.Equal(ucPostCheckProgress.e_ChecksStatus.Success, RunChecks(oControl, oCheck));
                    Assert.Empty(oControl.lFailedChecks);
                }
                Assert.Equal(sxPostCheck.e_CheckResult.Success, oCheck.eCheckResult);
                Assert.Equal(string.Empty, oCheck.sCheckForSolutionOnline);
            }
            finally { Directory.Delete(sDir, true); }
        }

        [Fact]
        public void E1_FailedChecks_EndAsFailWithTheirMessagesAndLink()
        {
            sxPostCheck oFolder = new sxPostCheck(sxPostCheck.e_CheckType.typFolderPermission, "Folder", "/nonexistent/" + Guid.NewGuid().ToString("N"), sxPostCheck.e_CheckPermissionType.typReadWrite);
            sxPostCheck oWeb = new sxPostCheck(sxPostCheck.e_CheckType.typWebService, "Web service", UnusedUrl(), "IsConnectedAndOnline");
            sxPostCheck oService = new sxPostCheck(sxPostCheck.e_CheckType.typWindowsService, "Service", "CalnoRix.SecReport", false);
            using (ucPostCheckProgress oControl = new ucPostCheckProgress())
            {
                Assert.Equal(ucPostCheckProgress.e_ChecksStatus.Fail, RunChecks(oControl, oFolder, oWeb, oService));
                Assert.Equal(3, oControl.lFailedChecks.Count);
            }
            foreach (sxPostCheck oCheck in new[] { oFolder, oWeb, oService })
            {
                Assert.Equal(sxPostCheck.e_CheckResult.Fail, oCheck.eCheckResult);
                Assert.False(string.IsNullOrEmpty(oCheck.sMessage) || oCheck.sMessage == "Fail" || oCheck.sMessage == "Pending", oCheck.sMessage);
                Assert.Equal("Check for Solution Online", oCheck.sCheckForSolutionOnline);
                Assert.Equal(((int)oCheck.eCheckType).ToString(), oCheck.sLastErrNumber);
            }
            Assert.Contains("was not found", oFolder.sMessage);
        }
    }

    // E1 against the web service started with xsp4 (the Web tests' fixture)
    public class PostCheckWebServiceTests : IClassFixture<SecReport.Tests.Web.WebSites>
    {
        private readonly SecReport.Tests.Web.WebSites _oSites;

        public PostCheckWebServiceTests(SecReport.Tests.Web.WebSites oSites)
        {
            _oSites = oSites;
        }

        [Fact]
        public void E1_WebService_FailsWithTheServicesMessageUntilConfigured()
        {
            sxPostCheck oCheck = new sxPostCheck(sxPostCheck.e_CheckType.typWebService, "Web service", _oSites.sServiceUrl, "IsConnectedAndOnline");
            using (ucPostCheckProgress oControl = new ucPostCheckProgress())
            {
                Assert.Equal(ucPostCheckProgress.e_ChecksStatus.Fail, PostCheckTests.RunChecks(oControl, oCheck));
                Assert.Same(oCheck, oControl.lFailedChecks.Single());
            }
            Assert.Equal("Configuration file wasn't found or permission denied", oCheck.sMessage);

            // the configuration file where the service's GetSavedReportsFilePath looks for it on this host
            File.WriteAllText(Path.Combine(_oSites.sData, "SecReportConfiguration.dat"), "x");
            using (ucPostCheckProgress oControl = new ucPostCheckProgress())
                Assert.Equal(ucPostCheckProgress.e_ChecksStatus.Success, PostCheckTests.RunChecks(oControl, oCheck));
            Assert.Equal(sxPostCheck.e_CheckResult.Success, oCheck.eCheckResult);
        }
    }
}
