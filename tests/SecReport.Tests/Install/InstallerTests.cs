using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using SecReportEnt.Install;
using Xunit;

namespace SecReport.Tests.Install
{
    // I1-I3: CustomInstaller's custom actions with the parameters setup passes (registry: Mono's files)
    [Collection("Install")]
    public class InstallerTests : IDisposable
    {
        private const string CONST_RegPath = @"Software\CalnoRix\SecReportEnt";
        private readonly string _sDir = Path.Combine(Path.GetTempPath(), "i_" + Guid.NewGuid().ToString("N")) + "/";
        private readonly RegistryKey _oKey = Registry.LocalMachine.CreateSubKey(CONST_RegPath);
        private readonly object _oIsWSWorking;

        public InstallerTests()
        {
            Directory.CreateDirectory(_sDir);
            // the core's own value in the same key: Uninstall removes it, the test puts it back
            _oIsWSWorking = _oKey.GetValue("IsWSWorking");
            _oKey.DeleteValue("ServiceTimerInterval", false);
        }

        public void Dispose()
        {
            Directory.Delete(_sDir, true);
            _oKey.DeleteValue("ServiceTimerInterval", false);
            if (_oIsWSWorking != null) _oKey.SetValue("IsWSWorking", _oIsWSWorking);
        }

        // Mono's InstallContext lower-cases the values: _sDir is lower case
        private CustomInstaller NewInstaller(params string[] arrLeaveOut)
        {
            CustomInstaller oInstaller = new CustomInstaller();
            oInstaller.Context = new InstallContext(null, new[] { "TARGETSITE=1", "TARGETVDIR=secreport.website", "TARGETDIR=" + _sDir,
                "TARGETWEBSITE=" + _sDir + "site/", "PRODUCTCODE={5e1c0de0-0000-0000-0000-000000000001}" }
                .Where(s => !arrLeaveOut.Any(s.StartsWith)).ToArray());
            return oInstaller;
        }

        private static List<string> Run(Action oAction)
        {
            return WizardTests.RunAnswering(oAction, DialogResult.OK);
        }

        [Fact]
        public void I1_Install_StopsAtTheServiceStepWithItsMessage_AndRollbackRemovesItsRegistryValue()
        {
            // the service executable where setup puts it: the service manager (WMI) is what this host lacks
            Directory.CreateDirectory(_sDir + "service");
            File.WriteAllText(_sDir + "service/SecReportEnt.Service.exe", "");
            Hashtable oState = new Hashtable();
            CustomInstaller oInstaller = NewInstaller();

            List<string> lTexts = Run(() => Assert.ThrowsAny<Exception>(() => oInstaller.Install(oState)));

            Assert.StartsWith("Unexpected Error was occured in custom install action.\nUnexpected Error was occured in custom install action during CalnoRix.SecReportService instalation.", Assert.Single(lTexts));
            Assert.False(oState.Contains("key"));
            Assert.Equal(60, _oKey.GetValue("ServiceTimerInterval"));

            oInstaller.Rollback(oState);
            Assert.Null(_oKey.GetValue("ServiceTimerInterval"));
        }

        [Fact]
        public void I1_Install_MissingParameterOrServiceExecutable_Aborts()
        {
            List<string> lTexts = Run(() => Assert.ThrowsAny<Exception>(() => NewInstaller("PRODUCTCODE").Install(new Hashtable())));
            Assert.StartsWith("Unexpected Error was occured in custom install action.\nObject reference not set", Assert.Single(lTexts));
            // the parameters are read before anything is written
            Assert.Null(_oKey.GetValue("ServiceTimerInterval"));

            // TARGETDIR ends in a separator and the service path is appended to it
            lTexts = Run(() => Assert.ThrowsAny<Exception>(() => NewInstaller().Install(new Hashtable())));
            Assert.Contains("Path was not found '" + _sDir + @"service\SecReportEnt.Service.exe'", Assert.Single(lTexts));
        }

        [Fact]
        public void I2_Commit_ConfiguresOnlyAfterTheWizard_AndGoesOnPastTheWebServerStep()
        {
            Hashtable oState = new Hashtable();
            CustomInstaller oInstaller = NewInstaller();
            // without the wizard's "key" Commit does nothing
            Assert.Empty(Run(() => oInstaller.Commit(oState)));

            // the state as Install leaves it: the password encrypted with the saved key and IV, which Commit decrypts
            RijndaelCryptography oCrypto = new RijndaelCryptography();
            oCrypto.GenKey();
            oState.Add("key", oCrypto.Key);
            oState.Add("IV", oCrypto.IV);
            oState.Add("Config_IISUserPassword", oCrypto.Encrypt("pw"));
            Assert.NotEqual("pw", oState["Config_IISUserPassword"]);
            Assert.Equal("pw", new RijndaelCryptography((byte[])oState["key"], (byte[])oState["IV"]).Decrypt((string)oState["Config_IISUserPassword"]));
            foreach (string sName in new[] { "targetSite", "targetVDir", "targetDir_WebSite", "targetDir_WebService", "Config_IISUserName",
                "Config_PathForSaving", "Config_ServiceTimerInterval", "Config_WebServiceURL" })
                oState.Add(sName, "v");
            // IIS is not on this machine: its step shows its message, the service start is only logged, Commit ends
            Assert.StartsWith("Error occured during iis configuration.", Assert.Single(Run(() => oInstaller.Commit(oState))));
        }

        [Fact]
        public void I3_Uninstall_RemovesTheValuesItFinds_PastAMissingOne()
        {
            _oKey.DeleteValue("IsWSWorking", false);
            _oKey.SetValue("ServiceTimerInterval", 60);
            _oKey.SetValue("WebServiceUrl", "http://localhost/x.asmx");
            _oKey.SetValue("WebServiceDefaultUrl", "http://localhost/x.asmx");
            _oKey.SetValue("I3Other", "kept");

            Assert.Empty(Run(() => NewInstaller().Uninstall(new Hashtable())));

            Assert.Equal(new[] { "I3Other" }, _oKey.GetValueNames().Intersect(new[] { "ServiceTimerInterval", "WebServiceUrl", "WebServiceDefaultUrl", "I3Other" }));
            _oKey.DeleteValue("I3Other");
        }
    }
}
