using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using SecReport.Core;
using SecReport.Core.DataSets;
using SecReport.WebService;
using Xunit;

namespace SecReport.Tests.Web
{
    /// <summary>
    /// The test host has no web.config: these set its appSettings and make the data folders and
    /// result sets the web tests use.
    /// </summary>
    internal static class WebTestData
    {
        /// <summary>
        /// Once System.Web's configuration has been read (as the web service proxy does), Mono keeps one
        /// appSettings collection; it is read-only, and is made writable here.
        /// </summary>
        public static void SetAppSetting(string sKey, string sValue)
        {
            System.Web.Configuration.WebConfigurationManager.GetSection("system.web/webServices");
            NameValueCollection oSettings = ConfigurationManager.AppSettings;
            typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(oSettings, false, null);
            oSettings[sKey] = sValue;
        }

        public static string NewFolder()
        {
            string sDir = Path.Combine(Path.GetTempPath(), "srweb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDir);
            return sDir;
        }

        /// <summary>A result set with one Read row per path.</summary>
        public static SecReportDataSet Result(params string[] arrPaths)
        {
            SecReportDataSet ds = new SecReportDataSet();
            foreach (string sPath in arrPaths)
            {
                SecReportDataSet.Security_Report_DataRow dr = ds.Security_Report_Data.NewSecurity_Report_DataRow();
                dr.Path = sPath; dr.PathType = "FOLDER"; dr.Account = @"CORP\alice"; dr.AccountType = "USER";
                dr.Owner = @"CORP\admin"; dr.AccessType = "Allow"; dr.Permission = "Read"; dr.ApplyTo = "This folder only";
                ds.Security_Report_Data.Rows.Add(dr);
            }
            return ds;
        }

        public static string[] Paths(DataTable dt)
        {
            return dt.Rows.Cast<DataRow>().Select(r => Convert.ToString(r["Path"])).ToArray();
        }

        /// <summary>A configuration with one report named sName, as XML.</summary>
        public static string Configuration(string sName, string sRootPath, params string[] arrDailyTimes)
        {
            SecReportConfiguration oConfig = new SecReportConfiguration();
            oConfig.CreateNewReport();
            sxSecReportInstance oReport = oConfig.lSecReport[0];
            oReport.sReportName = sName;
            oReport.sRootPath = sRootPath;
            oReport.bGenerate = true;
            oReport.sSettingsLine = "settings of " + sName;
            oReport.oSchedule.eSchedType = CalnoRix.Controls.Schedule.e_SchedualType.Daily;
            oReport.oSchedule.oDaily.lTimes.AddRange(arrDailyTimes);
            StringWriter sw = new StringWriter();
            new XmlSerializer(typeof(SecReportConfiguration)).Serialize(sw, oConfig);
            return sw.ToString();
        }
    }

    /// <summary>W1-W8 through SecReportWS's own web methods, in process, each on a new data folder.</summary>
    [Collection("AppSettings")]
    public class WebServiceTests : IDisposable
    {
        private readonly string _sData;
        private readonly SecReportWS _oWS = new SecReportWS();

        public WebServiceTests()
        {
            _sData = WebTestData.NewFolder();
            WebTestData.SetAppSetting("PathForSaving", _sData);
        }

        public void Dispose()
        {
            try { Directory.Delete(_sData, true); } catch { }
        }

        private string DataFile(string sName) { return Path.Combine(_sData, sName); }

        [Fact]
        public void W1_OnlineCheck_TellsOfAMissingConfiguration()
        {
            Assert.Equal("True", _oWS.IsConnected());
            Assert.Equal("Configuration file wasn't found or permission denied", _oWS.IsConnectedAndOnline());
            _oWS.GetReportsConfiguration();
            Assert.Equal("True", _oWS.IsConnectedAndOnline());
        }

        [Fact]
        public void W2_Configuration_TemplateFirstThenSavedAndItsTimes()
        {
            Assert.Equal(new SecReportWSManager().ConfigFileTemplateContent(), _oWS.GetReportsConfiguration());
            Assert.True(File.Exists(DataFile("SecReportConfiguration.dat")));

            string sConfig = WebTestData.Configuration("Shares", _sData);
            _oWS.SetReportsConfiguration(sConfig);
            Assert.Equal(sConfig, _oWS.GetReportsConfiguration());
            DateTime dtWritten = File.GetLastWriteTime(DataFile("SecReportConfiguration.dat"));
            Assert.Equal(dtWritten.Ticks.ToString(), _oWS.GetReportConfigurationLastModified());

            dsDataFilesModifyTimes ds = _oWS.GetDataFilesModifyTimesDataset();
            Assert.Equal(dtWritten, ds.Files.Rows.Cast<dsDataFilesModifyTimes.FilesRow>().Single(r => r.FileName == "SecReportConfiguration.dat").LastModified);
            Assert.Equal(DateTime.MinValue, ds.Files.Rows.Cast<dsDataFilesModifyTimes.FilesRow>().Single(r => r.FileName == "ReportsHistory.xml").LastModified);
        }

        [Fact]
        public void W3_Licence_UnlicensedAndInvalidDataRefused()
        {
            _oWS.GetReportsConfiguration();
            Assert.False(_oWS.IsLicensed());
            Exception ex = Assert.ThrowsAny<Exception>(() => _oWS.SetLicData("not a licence"));
            Assert.Contains("Invalid license data was received.", ex.Message);
            Assert.False(_oWS.IsLicensed());
        }

        [Fact]
        public void W4_MakeTick_RunsTheDueReportAndLogsWhyTheScanStops()
        {
            string sLog = WebTestData.NewFolder();
            string sRoot = WebTestData.NewFolder();
            File.WriteAllText(Path.Combine(sRoot, "a.txt"), "a");
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + sLog);
            try
            {
                DateTime dtNow = DateTime.Now;
                _oWS.SetReportsConfiguration(WebTestData.Configuration("Due now", sRoot, dtNow.ToString("HH:mm"), dtNow.AddMinutes(1).ToString("HH:mm")));
                _oWS.MakeTick();
                string sEntries = "";
                for (int i = 0; i < 240 && !(sEntries.Contains("not supported on this platform") && Directory.GetFiles(_sData, "SecReportResult_*.dat").Length == 1); i++)
                {
                    Thread.Sleep(500);
                    sEntries = string.Concat(Directory.GetFiles(sLog, "*.log", SearchOption.AllDirectories).Select(f => File.ReadAllText(f)));
                }
                Assert.Contains("EntryType: 1", sEntries);
                Assert.Contains("not supported on this platform", sEntries);
                Assert.Single(Directory.GetFiles(_sData, "SecReportResult_*.dat"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
                Directory.Delete(sLog, true);
                Directory.Delete(sRoot, true);
            }
        }

        [Fact]
        public void W5_History_LegacySplitRowsAddedAndDeletedViewRecorded()
        {
            dsSavedReports dsLegacy = new dsSavedReports();
            dsSavedReports.Saved_ReportsRow drOld = dsLegacy.Saved_Reports.NewSaved_ReportsRow();
            drOld.sName = "Shares"; drOld.sConfigId = "c1"; drOld.sFileName = "old.dat"; drOld.dtIssuedOn = DateTime.Now.AddDays(-1);
            dsLegacy.Saved_Reports.Rows.Add(drOld);
            dsSavedReports.Reports_View_DatesRow drOldView = dsLegacy.Reports_View_Dates.NewReports_View_DatesRow();
            drOldView.iReportId = drOld.iReportId; drOldView.dtViewDate = DateTime.Now.AddHours(-1); drOldView.sViewUser = "bob";
            dsLegacy.Reports_View_Dates.Rows.Add(drOldView);
            dsLegacy.WriteXml(DataFile("ReportsHistory.xml"));

            dsSavedReports dsHistory = _oWS.GetReportsHistory();
            Assert.Equal("old.dat", Rows<dsSavedReports.Saved_ReportsRow>(dsHistory.Saved_Reports).Single().sFileName);
            Assert.Equal("bob", Rows<dsSavedReports.Reports_View_DatesRow>(dsHistory.Reports_View_Dates).Single().sViewUser);
            Assert.Single(Directory.GetFiles(_sData, "SR_*"));
            Assert.Single(Directory.GetFiles(_sData, "VD_*"));
            Assert.True(File.Exists(DataFile("ReportsHistory.xml.bak")));

            dsSavedReports dsNew = new dsSavedReports();
            dsSavedReports.Saved_ReportsRow drNew = dsNew.Saved_Reports.NewSaved_ReportsRow();
            drNew.iReportId = 100; drNew.sName = "Shares"; drNew.sConfigId = "c1"; drNew.sFileName = "new.dat"; drNew.dtIssuedOn = DateTime.Now;
            dsNew.Saved_Reports.Rows.Add(drNew);
            _oWS.SaveReportsHistory(dsNew, null);
            _oWS.AddReportViewDateRecord("new.dat", "alice", "127.0.0.1");

            dsHistory = _oWS.GetReportsHistory();
            Assert.Equal(2, dsHistory.Saved_Reports.Rows.Count);
            dsSavedReports.Reports_View_DatesRow drView = Rows<dsSavedReports.Reports_View_DatesRow>(dsHistory.Reports_View_Dates).Single(r => r.iReportId == 100);
            Assert.Equal("alice", drView.sViewUser);
            Assert.Equal(2, Directory.GetFiles(_sData, "VD_*").Length);

            // Deleting a report removes its result file, its SR_ file and the VD_ files of the views given with it.
            File.WriteAllText(DataFile("old.dat"), "result");
            dsSavedReports dsDelete = new dsSavedReports();
            dsDelete.Saved_Reports.ImportRow(Rows<dsSavedReports.Saved_ReportsRow>(dsHistory.Saved_Reports).Single(r => r.sFileName == "old.dat"));
            dsDelete.Reports_View_Dates.ImportRow(Rows<dsSavedReports.Reports_View_DatesRow>(dsHistory.Reports_View_Dates).Single(r => r.sViewUser == "bob"));
            _oWS.SaveReportsHistory(new dsSavedReports(), dsDelete);
            Assert.False(File.Exists(DataFile("old.dat")));
            dsHistory = _oWS.GetReportsHistory();
            Assert.Equal("new.dat", Rows<dsSavedReports.Saved_ReportsRow>(dsHistory.Saved_Reports).Single().sFileName);
            Assert.Equal("alice", Rows<dsSavedReports.Reports_View_DatesRow>(dsHistory.Reports_View_Dates).Single().sViewUser);
        }

        private static System.Collections.Generic.IEnumerable<T> Rows<T>(DataTable dt) { return dt.Rows.Cast<T>(); }

        [Fact]
        public void W6_Results_SavedAndFetchedPlainAndCompressed()
        {
            _oWS.SaveReportResult(WebTestData.Result(@"C:\a", @"C:\b"), "plain.xml");
            Assert.Equal(new[] { @"C:\a", @"C:\b" }, WebTestData.Paths(_oWS.GetReportResult("plain.xml").Security_Report_Data));

            byte[] arrResult = sxCompress.GetCompressedByteArrayFromDataSet(WebTestData.Result(@"C:\c"));
            _oWS.SaveReportResultCompressed(arrResult, "SecReportResult_1.dat");
            Assert.Equal(arrResult, _oWS.GetReportResultCompressed("SecReportResult_1.dat"));
        }

        [Fact]
        public void W7_Compare_LeftRemovedRightAdded()
        {
            _oWS.SaveReportResultCompressed(sxCompress.GetCompressedByteArrayFromDataSet(WebTestData.Result(@"C:\kept", @"C:\gone")), "older.dat");
            _oWS.SaveReportResultCompressed(sxCompress.GetCompressedByteArrayFromDataSet(WebTestData.Result(@"C:\kept", @"C:\new")), "newer.dat");
            DataSet ds = _oWS.CompareReports("older.dat", "newer.dat");
            Assert.Equal(new[] { @"C:\gone" }, WebTestData.Paths(ds.Tables["Left"]));
            Assert.Equal(new[] { @"C:\new" }, WebTestData.Paths(ds.Tables["Right"]));
        }

        [Fact]
        public void W8_AutoReportConfigFolderAndPrintConfig()
        {
            _oWS.SaveAutoReportConfig(new dsAutoReportConfig());
            Assert.True(File.Exists(DataFile("AutoReportConfig.xml")));
            Assert.Equal("dsAutoReportConfig", _oWS.GetAutoReportConfig().DataSetName);
            Assert.Equal(Path.GetFullPath(_sData), Path.GetFullPath(_oWS.GetSavedReportsFilePath()));

            _oWS.SetReportsConfiguration(WebTestData.Configuration("Shares", _sData));
            Assert.Equal("settings of Shares", _oWS.GetReportPrintConfig("Shares").sSettingsLine);
            Assert.True(_oWS.GetReportPrintConfig("Shares").bPrintReportSettings_FirstPage);
            Assert.Null(_oWS.GetReportPrintConfig("no such report"));
        }

        [Fact]
        public void NameOutsideTheReportsFolder_IsRefused()
        {
            Assert.Throws<ArgumentException>(() => _oWS.SaveReportResultCompressed(new byte[] { 1 }, "../outside.dat"));
            Assert.Throws<ArgumentException>(() => _oWS.GetReportResult("../outside.xml"));
            Assert.Throws<ArgumentException>(() => _oWS.CompareReports("a.dat", "../b.dat"));
            Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(_sData), "outside.dat")));
        }

        [Fact]
        public void UnreadableResultFile_ReadsAsAnEmptyReport()
        {
            File.WriteAllText(DataFile("bad.dat"), "not a result");
            _oWS.SaveReportResultCompressed(sxCompress.GetCompressedByteArrayFromDataSet(WebTestData.Result(@"C:\a")), "good.dat");
            Assert.Equal(0, _oWS.GetReportResult("bad.dat").Security_Report_Data.Rows.Count);
            DataSet ds = _oWS.CompareReports("bad.dat", "good.dat");
            Assert.Equal(0, ds.Tables["Left"].Rows.Count);
            Assert.Equal(new[] { @"C:\a" }, WebTestData.Paths(ds.Tables["Right"]));
            Assert.ThrowsAny<Exception>(() => _oWS.CompareReports("missing.dat", "good.dat"));
        }
    }
}
