using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using SecReport.Core.DataSets;

namespace SecReport.Core
{
    /// <summary>
    /// Results of a report in export mode: it prepares the rows that Export2File writes to an
    /// Excel (.XLS) or CSV file.
    /// </summary>
    public class ucResults : UserControl
    {
        public enum e_ReportFormats
        {
            VIEWER_GRID_HIDE_IMAGES,
            FILE_EXCEL,
            FILE_CSV
        }

        private DataView _dvResults = null;
        private bool _bHierarchialView = false;
        private List<string> _lResultGridVisibleColumns = new List<string>();
        private string _sSettingsLine = null;
        private bool _bPrintSettingsFirstPage = false;
        private bool _bPrintSettingsLastPage = false;

        public ucResults(bool bExportMode)
        {
        }

        /// <summary>
        /// In the hierarchical view the rows of group members (rows with a parent ACE) are not
        /// listed on their own; the flat view lists every row.
        /// </summary>
        public bool bHierarchialView
        {
            get { return _bHierarchialView; }
            set { _bHierarchialView = value; }
        }

        /// <summary>
        /// Columns exported, in this order. Empty means every column.
        /// </summary>
        public List<string> lResultGridVisibleColumns
        {
            get { return _lResultGridVisibleColumns; }
            set { _lResultGridVisibleColumns = (value == null) ? new List<string>() : value; }
        }

        /// <summary>
        /// Takes the report's rows sorted by sColumnsSortExpression (DataView sort syntax, e.g.
        /// "Path ASC, Account DESC"). The settings line is printed before the rows, after them, or
        /// both, when exported.
        /// </summary>
        public void ShowReport(e_ReportFormats eFormat, SecReportDataSet dsReport, int iFirstDisplayedRow, string sColumnsSortExpression, string sSettingsLine, bool bPrintSettingsFirstPage, bool bPrintSettingsLastPage)
        {
            try
            {
                _sSettingsLine = sSettingsLine;
                _bPrintSettingsFirstPage = bPrintSettingsFirstPage;
                _bPrintSettingsLastPage = bPrintSettingsLastPage;

                _dvResults = new DataView(dsReport.Security_Report_Data);
                if (_bHierarchialView) _dvResults.RowFilter = "ParentGUID IS NULL OR ParentGUID = '" + Guid.Empty.ToString() + "'";
                if (!string.IsNullOrEmpty(sColumnsSortExpression)) _dvResults.Sort = sColumnsSortExpression;
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error was occured during ShowReport.", ex);
            }
        }

        /// <summary>
        /// Writes the rows to sFilePath (FILE_EXCEL or FILE_CSV).
        /// </summary>
        public void Export2File(e_ReportFormats eFormat, string sFilePath, bool bOpenFile)
        {
            try
            {
                if (_dvResults == null) throw new Exception("No report is shown.");
                List<string> lColumns = GetVisibleColumns();
                List<string> lSettings = new List<string>();
                if (!string.IsNullOrEmpty(_sSettingsLine))
                    lSettings.AddRange(_sSettingsLine.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));

                if (eFormat == e_ReportFormats.FILE_EXCEL)
                    ExportToExcel(sFilePath, lColumns, lSettings);
                else if (eFormat == e_ReportFormats.FILE_CSV)
                    ExportToCSV(sFilePath, lColumns, lSettings);
                else
                    throw new Exception("'" + eFormat.ToString() + "' is not a file format.");
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error was occured during Export2File to '" + sFilePath + "'.", ex);
            }
        }

        /// <summary>
        /// The chosen columns that exist in the report, or every column; image columns are left out.
        /// </summary>
        private List<string> GetVisibleColumns()
        {
            List<string> lColumns = new List<string>();
            DataTable dtReport = _dvResults.Table;
            if (_lResultGridVisibleColumns.Count > 0)
            {
                foreach (string sColumn in _lResultGridVisibleColumns)
                    if (dtReport.Columns.Contains(sColumn)) lColumns.Add(dtReport.Columns[sColumn].ColumnName);
            }
            else
            {
                foreach (DataColumn oColumn in dtReport.Columns) lColumns.Add(oColumn.ColumnName);
            }
            lColumns.RemoveAll(delegate (string sColumn) { return dtReport.Columns[sColumn].DataType == typeof(byte[]); });
            return lColumns;
        }

        private void ExportToExcel(string sFilePath, List<string> lColumns, List<string> lSettings)
        {
            HSSFWorkbook oBook = new HSSFWorkbook();
            ISheet oSheet = oBook.CreateSheet("Report");
            int iRow = 0;
            if (_bPrintSettingsFirstPage)
            {
                foreach (string sLine in lSettings) oSheet.CreateRow(iRow++).CreateCell(0).SetCellValue(sLine);
                iRow++;
            }
            IRow oHeader = oSheet.CreateRow(iRow++);
            for (int i = 0; i < lColumns.Count; i++) oHeader.CreateCell(i).SetCellValue(lColumns[i]);

            foreach (DataRowView oRow in _dvResults)
            {
                // An .XLS sheet holds 65536 rows; the rest continue on further sheets.
                if (iRow == 65536)
                {
                    oSheet = oBook.CreateSheet("Report " + (oBook.NumberOfSheets + 1).ToString());
                    iRow = 0;
                }
                IRow oXlsRow = oSheet.CreateRow(iRow++);
                for (int i = 0; i < lColumns.Count; i++)
                {
                    object oValue = oRow[lColumns[i]];
                    if (oValue is int) oXlsRow.CreateCell(i).SetCellValue((int)oValue);
                    else oXlsRow.CreateCell(i).SetCellValue(Convert.ToString(oValue));
                }
            }
            if (_bPrintSettingsLastPage)
            {
                iRow++;
                foreach (string sLine in lSettings) oSheet.CreateRow(iRow++).CreateCell(0).SetCellValue(sLine);
            }
            using (FileStream oFile = new FileStream(sFilePath, FileMode.Create, FileAccess.Write))
                oBook.Write(oFile);
        }

        private void ExportToCSV(string sFilePath, List<string> lColumns, List<string> lSettings)
        {
            // UTF-8 with a byte order mark, so that a spreadsheet reads accented names correctly.
            using (StreamWriter oWriter = new StreamWriter(sFilePath, false, Encoding.UTF8))
            {
                if (_bPrintSettingsFirstPage)
                {
                    foreach (string sLine in lSettings) oWriter.WriteLine(CSVField(sLine));
                    oWriter.WriteLine();
                }
                oWriter.WriteLine(string.Join(",", lColumns.ConvertAll<string>(CSVField).ToArray()));
                foreach (DataRowView oRow in _dvResults)
                    oWriter.WriteLine(string.Join(",", lColumns.ConvertAll<string>(delegate (string sColumn) { return CSVField(Convert.ToString(oRow[sColumn])); }).ToArray()));
                if (_bPrintSettingsLastPage)
                {
                    oWriter.WriteLine();
                    foreach (string sLine in lSettings) oWriter.WriteLine(CSVField(sLine));
                }
            }
        }

        /// <summary>
        /// A field holding a comma, a quote or a line break is quoted, with its quotes doubled.
        /// </summary>
        private static string CSVField(string sValue)
        {
            if (sValue.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0) return sValue;
            return "\"" + sValue.Replace("\"", "\"\"") + "\"";
        }
    }
}
