using System;
using System.Data;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using SecReport.Core;
using SecReport.Core.DataSets;
using Xunit;

namespace SecReport.Tests.Core
{
    public class LocalStoreTests
    {
        internal static SecReportDataSet Report(params string[] arrAccounts)
        {
            SecReportDataSet dsReport = new SecReportDataSet();
            foreach (string sAccount in arrAccounts)
            {
                SecReportDataSet.Security_Report_DataRow oRow = dsReport.Security_Report_Data.NewSecurity_Report_DataRow();
                oRow.Path = "/data/é";
                oRow.PathType = "FOLDER";
                oRow.Account = sAccount;
                oRow.AccountType = "GROUP";
                oRow.AccessType = "Allow";
                oRow.Permission = "Modify";
                oRow.ApplyTo = "This Folder only";
                oRow.Owner = "root";
                oRow.GUID = Guid.NewGuid().ToString();
                oRow.ParentGUID = Guid.Empty.ToString();
                oRow.PermissionLevel = 5;
                dsReport.Security_Report_Data.Rows.Add(oRow);
            }
            return dsReport;
        }

        // B6: the stand-alone store keeps configuration, history, results and auto-report settings
        // in the application folder, and compares two stored results
        [Fact]
        public void B6_StandAloneStore()
        {
            string sDir = Path.Combine(Path.GetTempPath(), "srlocal_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDir);
            try
            {
                Registry.LocalMachine.CreateSubKey(@"Software\CalnoRix\SecReportEnt").SetValue("AppPath", sDir);
                sxSecReportLocal oLocal = new sxSecReportLocal(Path.Combine(sDir, "SecReport.exe"));

                Assert.Contains("<SecReportConfiguration", oLocal.GetReportsConfiguration());
                oLocal.SetReportsConfiguration("<SecReportConfiguration />");
                Assert.Equal("<SecReportConfiguration />", oLocal.GetReportsConfiguration());
                Assert.Throws<Exception>(() => oLocal.GetSavedReportsFilePath("../outside.dat"));

                dsSavedReports dsHistory = oLocal.GetReportsHistory();
                dsSavedReports.Saved_ReportsRow oHistRow = dsHistory.Saved_Reports.NewSaved_ReportsRow();
                oHistRow.sName = "Weekly";
                oHistRow.sFileName = "old.dat";
                dsHistory.Saved_Reports.Rows.Add(oHistRow);
                oLocal.SaveReportsHistory(dsHistory, null);
                Assert.Equal("Weekly", ((dsSavedReports.Saved_ReportsRow)oLocal.GetReportsHistory().Saved_Reports.Rows[0]).sName);

                oLocal.SaveReportResultCompressedAsync(Report("Administrators", "Users"), "old.dat");
                oLocal.SaveReportResultCompressedAsync(Report("Administrators", "Guests"), "new.dat");
                string sNewPath = oLocal.GetSavedReportsFilePath("new.dat");
                for (int i = 0; i < 100 && !File.Exists(sNewPath); i++) Thread.Sleep(50);
                Thread.Sleep(200);
                Assert.Equal(2, oLocal.GetReportResultCompressed("old.dat").Security_Report_Data.Rows.Count);

                DataSet dsDiff = oLocal.CompareReports("old.dat", "new.dat");
                Assert.Equal("Users", dsDiff.Tables["Left"].Rows[0]["Account"]);
                Assert.Single(dsDiff.Tables["Left"].Rows);
                Assert.Equal("Guests", dsDiff.Tables["Right"].Rows[0]["Account"]);
                SecReportDataSet dsLeft, dsRight;
                oLocal.GetComparedResultData(dsDiff.Tables["Left"], dsDiff.Tables["Right"], out dsLeft, out dsRight);
                Assert.Equal("Users", ((SecReportDataSet.Security_Report_DataRow)dsLeft.Security_Report_Data.Rows[0]).Account);
                Assert.NotEmpty(((SecReportDataSet.Security_Report_DataRow)dsRight.Security_Report_Data.Rows[0]).imgPathIndex);

                dsSavedReports dsDelete = oLocal.GetReportsHistory();
                oLocal.SaveReportsHistory(new dsSavedReports(), dsDelete);
                Assert.False(File.Exists(oLocal.GetSavedReportsFilePath("old.dat")));
                Assert.Empty(oLocal.GetReportsHistory().Saved_Reports.Rows);

                oLocal.SaveAutoReportConfig(new dsAutoReportConfig());
                Assert.Equal("dsAutoReportConfig", oLocal.GetAutoReportConfig().DataSetName);
                dsDataFilesModifyTimes dsTimes = oLocal.GetDataFilesModifyTimesDataset();
                Assert.Equal(2, dsTimes.Files.Rows.Count);
                Assert.NotEqual(DateTime.MinValue, ((dsDataFilesModifyTimes.FilesRow)dsTimes.Files.Rows[1]).LastModified);
            }
            finally
            {
                Directory.Delete(sDir, true);
            }
        }
    }
}
