using System;
using CalnoRix;
using CalnoRix.IISHelper;
using CalnoRix.Servers;
using CalnoRix.WTS;
using Xunit;

namespace SecReport.Tests.Library
{
    // L10: services and availability tests. This machine has no WMI (Mono), so the calls end
    // where the host is needed and report it.
    public class WmiServicesTests
    {
        [Fact]
        public void ServiceCommands_ReportTheMissingWmi()
        {
            using (sxServiceCommands oCommands = new sxServiceCommands())
            {
                Assert.Throws<NotImplementedException>(() => oCommands.GetService("CalnoRix.SecReport"));
                Assert.Throws<NotImplementedException>(() => oCommands.InstallService(
                    new ServiceConfigurationParameters("CalnoRix.SecReport", "/tmp/none.exe")));
                Assert.Throws<NotImplementedException>(() => oCommands.StopServiceAndWait("CalnoRix.SecReport", 100));
            }
        }

        [Fact]
        public void AvailabilityTests_FailWithTheirReason()
        {
            sxAvailabilityTests oTests = new sxAvailabilityTests();

            sxAvailabilityTestResult oWmi = oTests.WMI(".", TimeSpan.FromSeconds(2));
            Assert.False(oWmi.Success);
            Assert.False(string.IsNullOrEmpty(oWmi.ErrorDescription));

            sxAvailabilityTestResult oRpc = oTests.RPC("no-such-host.invalid", TimeSpan.FromSeconds(5));
            Assert.False(oRpc.Success);
            Assert.StartsWith("Remote Procedure Call (RPC) failed", oRpc.ErrorDescription);
        }

        [Fact]
        public void WmiProtocol_UnreachableServerIsOfflineWithItsError()
        {
            sxWMIProtocol oProtocol = new sxWMIProtocol(".", false);
            Assert.Equal(sxProtocolBase.e_Availability_Status.OFFLINE, oProtocol.eAvailabilityStatus);
            Assert.StartsWith("Server . is not accessible.", oProtocol.sLastError);
        }

        [Fact]
        public void SmartServer_LocalAliasIsTheMachineAndRpcIsOffline()
        {
            sxSmartServer oServer = new sxSmartServer("localhost");
            Assert.Equal(Environment.MachineName, oServer.sServerName, true);
            Assert.Equal(sxProtocolBase.e_Availability_Status.OFFLINE, oServer.eRPCProtocolStatus);
            Assert.StartsWith("Remote Procedure Call (RPC) failed", oServer.sRPCProtocolError);
            oServer.Dispose();
        }

        [Fact]
        public void WmiTime_DmtfStringGivesItsDateAndTime()
        {
            Assert.Equal(new DateTime(2018, 3, 1, 12, 30, 45), wtsHelperFunctions.ConvertWmiTime("20180301123045.000000+060"));
        }
    }

    // L11 and L12: terminal services and remote commands on a server whose RPC is not reachable.
    public class RemoteCommandsTests
    {
        [Fact]
        public void TerminalServices_ReportTheMissingApi()
        {
            Assert.ThrowsAny<Exception>(() => wtsHelperFunctions.ListSessions(Environment.MachineName));
            Assert.ThrowsAny<Exception>(() => new sxSessionsCommands(false));
        }

        [Fact]
        public void SessionsCommands_OfflineServerGivesNoSessionsAndTheAvailabilityError()
        {
            sxRPCProtocol oRpc = new sxRPCProtocol(Environment.MachineName, false);
            sxSessionsCommands oSessions = new sxSessionsCommands(oRpc, Environment.MachineName, false, false);
            Assert.Empty(oSessions.List);
            Assert.False(string.IsNullOrEmpty(oSessions.sLastError));
        }

        [Fact]
        public void RegistryCommands_OfflineServerGivesNullAndTheAvailabilityError()
        {
            sxRPCProtocol oRpc = new sxRPCProtocol(Environment.MachineName, false);
            sxRegistryCommands oRegistry = new sxRegistryCommands(oRpc);
            Assert.Null(oRegistry.GetSubKey(sxRegistryCommands.e_RegistryPath.LOCAL_MACHINE, "Software", false));
            Assert.False(string.IsNullOrEmpty(oRegistry.sLastError));
        }

        [Fact]
        public void FilesCommands_OfflineServerCopiesNothing()
        {
            sxFilesCommands oFiles = new sxFilesCommands(new sxRPCProtocol(Environment.MachineName, false));
            Assert.False(oFiles.CopyFiles("/tmp", @"C:\target"));
            Assert.False(string.IsNullOrEmpty(oFiles.sLastError));
        }
    }

    // L13: IIS. The local IIS is looked up in the registry; IIS 7 on another host goes through
    // ServerManager (a stand-in here).
    public class IISServerTests
    {
        [Fact]
        public void LocalServerWithoutIis_FailsToConnect()
        {
            Exception ex = Assert.Throws<Exception>(() => new sxIISServer());
            Assert.Equal("An error occured while connecting to server Localhost.", ex.Message);
        }

        [Fact]
        public void RemoteIis7_KeepsItsVersionAndTakesTheInstallerItems()
        {
            using (sxIISServer oIIs = new sxIISServer("webhost", sxIISServer.enmIIsVersions.iisVer_7))
            {
                Assert.True(oIIs.bIsConnected);
                Assert.Equal(sxIISServer.enmIIsVersions.iisVer_7, oIIs.IIsVersion);
                oIIs.ConfigVirtualDirectory("SecReport.WebService",
                    new sxVDirConfigItem(sxVDirConfigItem.enmVDirPropertyNames.AnonymousPasswordSync, "true"),
                    new sxVDirConfigItem(sxVDirConfigItem.enmVDirPropertyNames.AnonymousUserName, "svc"),
                    new sxVDirConfigItem(sxVDirConfigItem.enmVDirPropertyNames.AccessFlags, "513"),
                    new sxVDirConfigItem(sxVDirConfigItem.enmVDirPropertyNames.AspEnableParentPaths, "false"));

                // The access and ASP items leave the anonymous user as it was set.
                Microsoft.Web.Administration.ServerManager oSM = (Microsoft.Web.Administration.ServerManager)typeof(sxIISServer)
                    .GetField("_oSM", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(oIIs);
                Assert.Equal("svc", oSM.GetApplicationHostConfiguration().GetSection(
                    "system.webServer/security/authentication/anonymousAuthentication", "Default Web Site/SecReport.WebService")["userName"]);
            }
        }
    }
}
