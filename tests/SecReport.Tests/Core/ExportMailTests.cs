using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NPOI.HSSF.UserModel;
using SecReport.Core;
using SecReport.Core.DataSets;
using Xunit;

namespace SecReport.Tests.Core
{
    public class ExportMailTests
    {
        /// <summary>
        /// One SMTP session on 127.0.0.1; the message text is kept.
        /// </summary>
        private class SmtpListener
        {
            private readonly TcpListener _oListener = new TcpListener(IPAddress.Loopback, 0);
            private readonly Thread _oThread;
            public string sMessage = string.Empty;
            public int iPort { get { return ((IPEndPoint)_oListener.LocalEndpoint).Port; } }

            public SmtpListener()
            {
                _oListener.Start();
                _oThread = new Thread(Serve);
                _oThread.IsBackground = true;
                _oThread.Start();
            }

            private void Serve()
            {
                using (TcpClient oClient = _oListener.AcceptTcpClient())
                using (StreamReader oReader = new StreamReader(oClient.GetStream(), Encoding.ASCII))
                using (StreamWriter oWriter = new StreamWriter(oClient.GetStream(), Encoding.ASCII))
                {
                    oClient.ReceiveTimeout = 10000;
                    oWriter.AutoFlush = true;
                    oWriter.Write("220 localhost\r\n");
                    string sLine;
                    while ((sLine = oReader.ReadLine()) != null)
                    {
                        string sCommand = sLine.ToUpperInvariant();
                        if (sCommand.StartsWith("DATA"))
                        {
                            oWriter.Write("354 go on\r\n");
                            StringBuilder sbData = new StringBuilder();
                            while ((sLine = oReader.ReadLine()) != null && sLine != ".") sbData.AppendLine(sLine);
                            sMessage = sbData.ToString();
                            oWriter.Write("250 queued\r\n");
                        }
                        else if (sCommand.StartsWith("QUIT"))
                        {
                            oWriter.Write("221 bye\r\n");
                            break;
                        }
                        else oWriter.Write("250 OK\r\n");
                    }
                }
                _oListener.Stop();
            }

            public void Wait() { _oThread.Join(10000); }
        }

        // B7: the scheduler's export writes files a spreadsheet opens, and the mail goes through
        // the configured SMTP server with the exported files attached
        [Fact]
        public void B7_ExportToXlsAndCsvThenSendEmail()
        {
            string sDir = Path.Combine(Path.GetTempPath(), "srexport_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDir);
            try
            {
                SecReportDataSet dsReport = LocalStoreTests.Report("Users", "Administrators, local");
                string sBase = sDir + "\\SecReportResult_1";
                ucResults oResults = new ucResults(true);
                oResults.bHierarchialView = false;
                oResults.lResultGridVisibleColumns.AddRange(new[] { "Account", "Path", "PermissionLevel", "imgPathIndex" });
                oResults.ShowReport(ucResults.e_ReportFormats.VIEWER_GRID_HIDE_IMAGES, dsReport, 0, "Account ASC", "Report Path : /data\nInclude Files : No\n", true, false);
                oResults.Export2File(ucResults.e_ReportFormats.FILE_EXCEL, sBase + ".XLS", false);
                oResults.Export2File(ucResults.e_ReportFormats.FILE_CSV, sBase + ".CSV", false);

                Assert.Equal(new[] { "Report Path : /data", "Include Files : No", "", "Account,Path,PermissionLevel",
                    "\"Administrators, local\",/data/é,5", "Users,/data/é,5" }, File.ReadAllLines(sBase + ".CSV", Encoding.UTF8));
                using (FileStream oFile = File.OpenRead(sBase + ".XLS"))
                {
                    NPOI.SS.UserModel.ISheet oSheet = new HSSFWorkbook(oFile).GetSheetAt(0);
                    Assert.Equal("Report Path : /data", oSheet.GetRow(0).GetCell(0).StringCellValue);
                    Assert.Equal("Account", oSheet.GetRow(3).GetCell(0).StringCellValue);
                    Assert.Equal("Administrators, local", oSheet.GetRow(4).GetCell(0).StringCellValue);
                    Assert.Equal(5, oSheet.GetRow(5).GetCell(2).NumericCellValue);
                }

                SmtpListener oSmtp = new SmtpListener();
                SecReportConfiguration oConfig = new SecReportConfiguration();
                oConfig.oSMTPConfig = new SecReportSMTPConfiguration { sServerName = "127.0.0.1", sPort = oSmtp.iPort.ToString(), sSenderEmail = "secreport@corp.example" };
                sxSecReportInstance oReport = new sxSecReportInstance(false);
                oReport.sReportName = "Weekly";
                oReport.bExportToFile = oReport.bExportToXLS = oReport.bExportToCSV = true;
                oReport.oEmailConfiguration = new sxSecReportMailConfiguration { sTo = "admin@corp.example; audit@corp.example", sBodyMail = "Report is ready." };
                oReport.oEmailConfiguration.SendEmail(oReport, "http://srv/ReportPage.aspx?ReportName=", sDir, "SecReportResult_1.dat", oConfig);
                oSmtp.Wait();

                Assert.Contains("Subject: SecReport: Weekly", oSmtp.sMessage);
                Assert.Contains("audit@corp.example", oSmtp.sMessage);
                Assert.Contains("SecReportResult_1.XLS", oSmtp.sMessage);
                Assert.Contains("SecReportResult_1.CSV", oSmtp.sMessage);

                oConfig.oSMTPConfig.sServerName = null;
                Assert.Throws<Exception>(() => oReport.oEmailConfiguration.SendEmail(oReport, "", sDir, "x.dat", oConfig));
            }
            finally
            {
                Directory.Delete(sDir, true);
            }
        }
    }
}
