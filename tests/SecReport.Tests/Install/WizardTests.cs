using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using CalnoRix.General;
using SecReportEnt.Install;
using Xunit;

namespace SecReport.Tests.Install
{
    // I1: the ConfigurationWizard that CustomInstaller.Install shows
    [Collection("Install")]
    public class WizardTests : IDisposable
    {
        private readonly string _sDir = Path.Combine(Path.GetTempPath(), "i_" + Guid.NewGuid().ToString("N")) + "/";

        public WizardTests()
        {
            Directory.CreateDirectory(_sDir);
        }

        public void Dispose()
        {
            Directory.Delete(_sDir, true);
        }

        /// <summary>
        /// Runs oAction on this thread; a timer on the same thread calls oStep on each tick and
        /// answers every message box with eAnswer. Returns the message boxes' texts.
        /// </summary>
        internal static List<string> RunAnswering(Action oAction, DialogResult eAnswer, Action oStep = null)
        {
            List<string> lTexts = new List<string>();
            using (Timer oTimer = new Timer())
            {
                oTimer.Interval = 200;
                oTimer.Tick += (s, e) =>
                {
                    if (oStep != null) oStep();
                    foreach (Form oForm in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        if (oForm.GetType().Name != "MessageBoxForm" || oForm.DialogResult != DialogResult.None) continue;
                        lTexts.Add((string)oForm.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(oForm));
                        oForm.DialogResult = eAnswer;
                    }
                };
                oTimer.Start();
                oAction();
            }
            return lTexts;
        }

        [Fact]
        public void I1_Wizard_WritesWebConfigAndClosesWithOkAfterItsChecks()
        {
            string sWebServiceDir = _sDir + "ws/", sWebSiteDir = _sDir + "site/", sPathForSaving = _sDir + "SecReports";
            Directory.CreateDirectory(sWebServiceDir);
            Directory.CreateDirectory(sWebSiteDir);
            File.WriteAllText(sWebServiceDir + "web.config", "<configuration><appSettings><add key=\"PathForSaving\" value=\"old\" /></appSettings></configuration>");
            File.WriteAllText(sWebSiteDir + "web.config", "<configuration><appSettings /></configuration>");
            File.WriteAllText(_sDir + "SecReportConfiguration.dat", "cfg");
            string sUrl = PostCheckTests.UnusedUrl();

            using (ConfigurationWizard oWizard = new ConfigurationWizard(sPathForSaving, sWebServiceDir, sWebSiteDir, _sDir + "SecReportConfiguration.dat",
                "1.0", new sxEventLog(new LogOptions { bEnableEventLog = false }), "{PC}"))
            {
                bool bClicked = false;
                DialogResult eResult = DialogResult.None;
                List<string> lTexts = RunAnswering(() => eResult = oWizard.ShowDialog(), DialogResult.Yes, () =>
                {
                    if (bClicked || !oWizard.Visible) return;
                    bClicked = true;
                    oWizard.Controls.Find("txtIISUserName", true)[0].Text = "svc";
                    oWizard.Controls.Find("txtIISUserPassword", true)[0].Text = "pw";
                    oWizard.Controls.Find("txtWebServiceURL", true)[0].Text = sUrl;
                    ((Button)oWizard.Controls.Find("btnOK", true)[0]).PerformClick();
                });

                Assert.Equal(DialogResult.OK, eResult);
                Assert.Equal(new object[] { "svc", "pw", sPathForSaving, 60, sUrl },
                    new object[] { oWizard.Config_IISUserName, oWizard.Config_IISUserPassword, oWizard.Config_PathForSaving, oWizard.Config_ServiceTimerInterval, oWizard.Config_WebServiceURL });
                // the folder check passes; the web service (nothing listens) and the Windows service fail
                Assert.Single(lTexts);
                Assert.Contains("Web service: ", lTexts[0]);
                Assert.Contains("SecReport service: ", lTexts[0]);
                Assert.DoesNotContain("Folder for saving", lTexts[0]);
            }
            Assert.Equal(sPathForSaving, AppSetting(sWebServiceDir + "web.config", "PathForSaving"));
            Assert.Equal(sUrl, AppSetting(sWebSiteDir + "web.config", "WebServiceUrl"));
            Assert.Equal("cfg", File.ReadAllText(Path.Combine(sPathForSaving, "SecReportConfiguration.dat")));
        }

        private static string AppSetting(string sFile, string sKey)
        {
            XmlDocument oDoc = new XmlDocument();
            oDoc.Load(sFile);
            return ((XmlElement)oDoc.SelectSingleNode("/configuration/appSettings/add[@key='" + sKey + "']")).GetAttribute("value");
        }
    }
}
