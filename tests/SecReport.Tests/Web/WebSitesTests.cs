using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using SecReport.Core;
using SecReport.Core.DataSets;
using SecReportViewer;
using Xunit;

namespace SecReport.Tests.Web
{
    /// <summary>
    /// Starts the web service and the viewer site with xsp4 (001_SecReportWebService/xsp4.sh) on free
    /// ports of 127.0.0.1, each in a copy of its folder (.asmx/.aspx, web.config, bin/) whose
    /// web.config points at a new data folder and at the started service, and stops them at the end.
    /// </summary>
    public class WebSites : IDisposable
    {
        public readonly string sData, sLog, sServiceUrl, sSiteUrl;
        private readonly string _sWork;
        private readonly List<Process> _lProcesses = new List<Process>();

        public WebSites()
        {
            string sRepo = Repo();
            string sWork = _sWork = WebTestData.NewFolder();
            sData = Path.Combine(sWork, "data");
            sLog = Path.Combine(sWork, "log");
            Directory.CreateDirectory(sData);
            int iServicePort = FreePort(), iSitePort = FreePort();
            sServiceUrl = "http://127.0.0.1:" + iServicePort + "/SecReportWebSrv.asmx";
            sSiteUrl = "http://127.0.0.1:" + iSitePort + "/ReportDifViewer.aspx";

            string sService = Copy(sRepo, "001_SecReportWebService", "SecReportWebService", "SecReportWebSrv.asmx", Path.Combine(sWork, "ws"),
                s => s.Replace("/tmp/SecReportData", sData));
            string sSite = Copy(sRepo, "008_SecReportViewer", "SecReportViewer", "ReportDifViewer.aspx,ReportPage.aspx", Path.Combine(sWork, "site"),
                s => s.Replace("http://127.0.0.1:8081/SecReportWebSrv.asmx", sServiceUrl).Replace("\"600\"", "\"2\""));
            Start(sRepo, sService, iServicePort);
            Start(sRepo, sSite, iSitePort);
            Get(sServiceUrl + "?wsdl");
        }

        private static string Repo([CallerFilePath] string sFile = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(sFile), "..", "..", ".."));
        }

        internal static int FreePort()
        {
            TcpListener oListener = new TcpListener(IPAddress.Loopback, 0);
            oListener.Start();
            int iPort = ((IPEndPoint)oListener.LocalEndpoint).Port;
            oListener.Stop();
            return iPort;
        }

        /// <summary>The project's build output is bin/ beside it, or $SCRATCH/bin/name when SCRATCH is set.</summary>
        private static string Copy(string sRepo, string sFolder, string sProject, string sPage, string sTarget, Func<string, string> fConfig)
        {
            string sScratch = Environment.GetEnvironmentVariable("SCRATCH");
            string sBin = string.IsNullOrEmpty(sScratch) ? Path.Combine(sRepo, sFolder, "bin") : Path.Combine(sScratch, "bin", sProject);
            Directory.CreateDirectory(Path.Combine(sTarget, "bin"));
            foreach (string sFile in Directory.GetFiles(sBin, "*.dll"))
                File.Copy(sFile, Path.Combine(sTarget, "bin", Path.GetFileName(sFile)));
            foreach (string sFile in sPage.Split(','))
                File.Copy(Path.Combine(sRepo, sFolder, sFile), Path.Combine(sTarget, sFile));
            File.WriteAllText(Path.Combine(sTarget, "web.config"), fConfig(File.ReadAllText(Path.Combine(sRepo, sFolder, "web.config"))));
            return sTarget;
        }

        private void Start(string sRepo, string sRoot, int iPort)
        {
            ProcessStartInfo oInfo = new ProcessStartInfo("sh", string.Join(" ", new[] {
                Path.Combine(sRepo, "001_SecReportWebService", "xsp4.sh"), "--address", "127.0.0.1", "--port", iPort.ToString(), "--root", sRoot, "--nonstop" }));
            oInfo.UseShellExecute = false;
            oInfo.RedirectStandardOutput = true;
            oInfo.RedirectStandardError = true;
            oInfo.EnvironmentVariables["MONO_IOMAP"] = "all";
            oInfo.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + sLog;
            Process oProcess = Process.Start(oInfo);
            oProcess.BeginOutputReadLine();
            oProcess.BeginErrorReadLine();
            _lProcesses.Add(oProcess);
        }

        /// <summary>GET (or POST form fields), waiting for the site to come up and compile its page.</summary>
        public string Get(string sUrl, Dictionary<string, string> dictForm = null)
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    using (WebClient oClient = new WebClient())
                    {
                        if (dictForm == null)
                            return oClient.DownloadString(sUrl);
                        System.Collections.Specialized.NameValueCollection oForm = new System.Collections.Specialized.NameValueCollection();
                        foreach (KeyValuePair<string, string> kv in dictForm) oForm[kv.Key] = kv.Value;
                        return System.Text.Encoding.UTF8.GetString(oClient.UploadValues(sUrl, oForm));
                    }
                }
                catch (WebException ex) when (ex.Response == null && i < 240)
                {
                    Thread.Sleep(500);
                }
            }
        }

        public void Dispose()
        {
            foreach (Process oProcess in _lProcesses)
            {
                try { oProcess.Kill(); oProcess.WaitForExit(5000); } catch { }
            }
            try { Directory.Delete(_sWork, true); } catch { }
        }
    }

    /// <summary>
    /// V1, V1b and V2 against the web service and the viewer site started with xsp4 (results saved through
    /// the service's own web methods, in process, into the started service's folder).
    /// </summary>
    [Collection("AppSettings")]
    public class WebSitesTests : IClassFixture<WebSites>
    {
        private readonly WebSites _oSites;
        private readonly SecReport.WebService.SecReportWS _oWS = new SecReport.WebService.SecReportWS();

        public WebSitesTests(WebSites oSites)
        {
            _oSites = oSites;
            WebTestData.SetAppSetting("WebServiceUrl", oSites.sServiceUrl);
            WebTestData.SetAppSetting("ReportPageSize", "2");
            WebTestData.SetAppSetting("PathForSaving", oSites.sData);
        }

        private static object Call(object oTarget, string sMethod, params object[] arrArgs)
        {
            try
            {
                return oTarget.GetType().GetMethod(sMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(oTarget, arrArgs);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>Saves the results compressed and adds them to the history, under one configuration.</summary>
        private void SaveResults(Dictionary<string, string[]> dictResults)
        {
            dsSavedReports dsHistory = _oWS.GetReportsHistory();
            int iDay = dictResults.Count;
            foreach (KeyValuePair<string, string[]> kv in dictResults)
            {
                _oWS.SaveReportResultCompressed(sxCompress.GetCompressedByteArrayFromDataSet(WebTestData.Result(kv.Value)), kv.Key);
                dsSavedReports.Saved_ReportsRow dr = dsHistory.Saved_Reports.NewSaved_ReportsRow();
                dr.sName = "Shares"; dr.sConfigId = "cfg-" + dictResults.Keys.First(); dr.sFileName = kv.Key; dr.dtIssuedOn = DateTime.Now.AddDays(-iDay--);
                dsHistory.Saved_Reports.Rows.Add(dr);
            }
            _oWS.SaveReportsHistory(dsHistory, null);
        }

        [Fact]
        public void V1_DiffPage_ShowsRemovedAndAddedRowsByParts()
        {
            SaveResults(new Dictionary<string, string[]> {
                { "v1-old.dat", new[] { @"C:\kept", @"C:\gone1", @"C:\gone2", @"C:\gone3" } },
                { "v1-new.dat", new[] { @"C:\kept", @"C:\new1", @"C:\new2", @"C:\new3" } } });
            string sUrl = _oSites.sSiteUrl + "?OlderReportName=v1-old.dat&NewerReportName=v1-new.dat";

            // Removed rows, part 1 of 2 (ReportPageSize 2).
            string sPage = _oSites.Get(sUrl);
            Assert.Contains(@"C:\gone2", sPage);
            Assert.DoesNotContain(@"C:\gone3", sPage);
            Assert.Contains(">Part 2</option>", sPage);

            // "Added permissions", as a browser posts it (lst1 showing its first part, lst2 unseen).
            sPage = _oSites.Get(sUrl, PostBack(sPage, "Menu1", "1", "lst1", "Part 1"));
            Assert.Contains(@"C:\new2", sPage);
            Assert.DoesNotContain(@"C:\new3", sPage);
            Assert.DoesNotContain(@"C:\kept", sPage);

            sPage = _oSites.Get(sUrl, PostBack(sPage, "lst2", "", "lst2", "Part 2"));
            Assert.Contains(@"C:\new3", sPage);
            Assert.DoesNotContain(@"C:\new1", sPage);

            dsSavedReports dsHistory = _oWS.GetReportsHistory();
            int iNewer = dsHistory.Saved_Reports.Rows.Cast<dsSavedReports.Saved_ReportsRow>().Single(r => r.sFileName == "v1-new.dat").iReportId;
            Assert.Contains(dsHistory.Reports_View_Dates.Rows.Cast<dsSavedReports.Reports_View_DatesRow>(), r => r.iReportId == iNewer);
        }

        [Fact]
        public void V1b_ReportPage_ShowsRowsByPartsAndOpensTheChosenComparison()
        {
            SaveResults(new Dictionary<string, string[]> {
                { "v1b-a.dat", new[] { @"C:\kept", @"C:\a1" } },
                { "v1b-b.dat", new[] { @"C:\kept", @"C:\b1" } },
                { "v1b-c.dat", new[] { @"C:\kept", @"C:\c1", @"C:\c2" } } });
            string sUrl = _oSites.sSiteUrl.Replace("ReportDifViewer", "ReportPage") + "?ReportName=v1b-c.dat";

            // Part 1 of 2 (ReportPageSize 2); the earlier results, GetReportToCompareWith's pick selected.
            string sPage = _oSites.Get(sUrl);
            Assert.Contains(@"C:\c1", sPage);
            Assert.DoesNotContain(@"C:\c2", sPage);
            Assert.Contains(">Part 2</option>", sPage);
            Assert.Contains("selected=\"selected\" value=\"v1b-b.dat\"", sPage);
            Assert.Contains("value=\"v1b-a.dat\"", sPage);

            sPage = _oSites.Get(sUrl, PostBack(sPage, "lstParts", "", "lstParts", "Part 2", "cmbCompareWith", "v1b-b.dat"));
            Assert.Contains(@"C:\c2", sPage);
            Assert.DoesNotContain(@"C:\c1", sPage);

            // Comparing with v1b-a opens the differences page: its removed rows, not this page's part 2.
            sPage = _oSites.Get(sUrl, PostBack(sPage, "", "", "lstParts", "Part 2", "cmbCompareWith", "v1b-a.dat", "btnCompare", "Compare"));
            Assert.Contains(@"C:\a1", sPage);
            Assert.DoesNotContain(@"C:\c2", sPage);
        }

        private static Dictionary<string, string> PostBack(string sPage, string sTarget, string sArgument, params string[] arrFields)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(sPage, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                dict[m.Groups[1].Value] = System.Net.WebUtility.HtmlDecode(m.Groups[2].Value);
            dict["__EVENTTARGET"] = sTarget;
            dict["__EVENTARGUMENT"] = sArgument;
            for (int i = 0; i < arrFields.Length; i += 2)
                dict[arrFields[i]] = arrFields[i + 1];
            return dict;
        }

        [Fact]
        public void V2_HelperEngine_CallsTheWebService()
        {
            SaveResults(new Dictionary<string, string[]> {
                { "v2-a.dat", new[] { "a1" } },
                { "v2-b.dat", new[] { "b1", "b2", "b3", "b4", "b5" } } });
            wsHelperEngine oEngine = new wsHelperEngine(_oSites.sSiteUrl);

            Assert.Equal(new[] { "b1", "b2", "b3", "b4", "b5" }, WebTestData.Paths(((SecReportDataSet)Call(oEngine, "GetReportResult", "v2-b.dat")).Security_Report_Data));
            object[] arrArgs = { "v2-b.dat", 2, null };
            Assert.Equal(new[] { "b3", "b4" }, WebTestData.Paths((DataTable)Call(oEngine, "GetReportResultPage", arrArgs)));
            Assert.Equal(3, ((dsParts)arrArgs[2]).Parts.Rows.Count);

            dsSavedReports dsHistory = oEngine.GetReportsHistory();
            Assert.NotNull(dsHistory.Relations["SavedReports_ReportsViewDates"]);
            Assert.Equal("v2-a.dat", Call(oEngine, "GetReportToCompareWith", "v2-b.dat", DateTime.Now));

            Assert.Equal("dsAutoReportConfig", ((dsAutoReportConfig)Call(oEngine, "GetAutoReportConfig")).DataSetName);
            Assert.Equal(Path.GetFullPath(_oSites.sData), Path.GetFullPath((string)Call(oEngine, "GetSavedReportsFilePath")));

            _oWS.SetReportsConfiguration(WebTestData.Configuration("Shares", _oSites.sData));
            Assert.Equal("settings of Shares", ((SecReport.Core.WS.PrintConfigRetO)Call(oEngine, "GetReportPrintConfig", "Shares")).sSettingsLine);
        }
    }
}
