using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace SecReport.Tests.Web
{
    /// <summary>The job service under mono-service ticks the web service started with xsp4: the due report runs by itself.</summary>
    [Collection("AppSettings")]
    public class JobServiceTests : IClassFixture<WebSites>
    {
        private readonly WebSites _oSites;

        public JobServiceTests(WebSites oSites)
        {
            _oSites = oSites;
        }

        [Fact]
        public void JobService_TicksTheWebService_DueReportSavesResultAndHistory()
        {
            string sRoot = WebTestData.NewFolder();
            // the configuration written into the started service's folder through its own web method
            WebTestData.SetAppSetting("PathForSaving", _oSites.sData);
            DateTime dtNow = DateTime.Now;
            new SecReport.WebService.SecReportWS().SetReportsConfiguration(WebTestData.Configuration("Due now", sRoot, dtNow.ToString("HH:mm"), dtNow.AddMinutes(1).ToString("HH:mm")));
            RegistryKey oKey = Registry.LocalMachine.CreateSubKey(@"Software\CalnoRix\SecReportEnt");
            oKey.SetValue("WebServiceUrl", _oSites.sServiceUrl);
            oKey.SetValue("ServiceTimerInterval", 2);
            // Mono's registry writes its file a while later: the service process reads the file
            oKey.Flush();
            Process oService = Process.Start("mono-service", "--no-daemon -l:" + Path.Combine(sRoot, "service.lock") + " "
                + typeof(SecReportEnt.Service.SecReportJobService).Assembly.Location);
            try
            {
                for (int i = 0; i < 240 && Directory.GetFiles(_oSites.sData, "SR_*.xml").Length == 0; i++)
                    Thread.Sleep(500);
                Assert.NotEmpty(Directory.GetFiles(_oSites.sData, "SecReportResult_*.dat"));
                Assert.NotEmpty(Directory.GetFiles(_oSites.sData, "SR_*.xml"));
            }
            finally
            {
                oService.Kill();
                oKey.DeleteValue("WebServiceUrl", false);
                oKey.DeleteValue("ServiceTimerInterval", false);
                Directory.Delete(sRoot, true);
            }
        }
    }
}
