using System;
using System.Windows.Forms;
using ExcelStyleFilter;
using SecReport.Core.DataSets;
using SecReport.Core.GUI;
using SecReport.Core.GUI.UserControls;
using Syncfusion.Windows.Forms.Grid.Grouping;

namespace SecReportCoreExample
{
    /// <summary>
    /// Shows the splash screen, then the mode selection and a grouping grid of a few result rows
    /// whose column headers carry the Excel-style filter. Usage: SecReportCoreExample.exe [seconds]
    /// (closes by itself after that many seconds).
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            frmSplash.ShowLoading();

            SecReportDataSet dsReport = new SecReportDataSet();
            string[,] arrRows = {
                { @"D:\Shares\Finance", "CORP\\Finance", "GROUP", "Allow", "Modify" },
                { @"D:\Shares\Finance", "CORP\\alice", "USER", "Allow", "FullControl" },
                { @"D:\Shares\Finance\Payroll", "Everyone", "OTHER", "Deny", "Read & Execute" },
                { @"D:\Shares\Research", "BUILTIN\\Administrators", "GROUP", "Allow", "FullControl" } };
            for (int i = 0; i < arrRows.GetLength(0); i++)
            {
                SecReportDataSet.Security_Report_DataRow oRow = dsReport.Security_Report_Data.NewSecurity_Report_DataRow();
                oRow.Path = arrRows[i, 0];
                oRow.PathType = "FOLDER";
                oRow.Account = arrRows[i, 1];
                oRow.AccountType = arrRows[i, 2];
                oRow.AccessType = arrRows[i, 3];
                oRow.Permission = arrRows[i, 4];
                dsReport.Security_Report_Data.Rows.Add(oRow);
            }

            // libgdiplus draws text from one UI thread at a time: the splash, once shown, is closed and
            // gone before the main form is built
            while (Application.OpenForms.Count == 0) System.Threading.Thread.Sleep(100);
            frmSplash.CloseForm();
            while (Application.OpenForms.Count > 0) System.Threading.Thread.Sleep(100);
            Form frmMain = new Form();
            frmMain.Text = "SecReport Core example";
            frmMain.Size = new System.Drawing.Size(900, 500);
            GridGroupingControl oGrid = new GridGroupingControl();
            oGrid.Dock = DockStyle.Fill;
            oGrid.DataSource = dsReport;
            oGrid.TableModel.CellModels.Add("ColumnHeaderCell", new GridSortHeaderCellModel(oGrid));
            ucModeSelect ucMode = new ucModeSelect(false, "http://localhost/WSSecReport/SecReportWebSrv.asmx");
            ucMode.Dock = DockStyle.Top;
            frmMain.Controls.Add(oGrid);
            frmMain.Controls.Add(ucMode);

            if (args.Length > 0)
            {
                Timer oTimer = new Timer();
                oTimer.Interval = Convert.ToInt32(args[0]) * 1000;
                oTimer.Tick += delegate { frmMain.Close(); };
                oTimer.Start();
            }
            Application.Run(frmMain);
        }
    }
}
