/*
 * Wraps the SecReportWS web service proxy for the viewer. One lazily created proxy, pointed at the
 * WebServiceUrl app setting with the current security context's default credentials, serves every
 * call. Each service method forwards one call and rethrows any failure as a new Exception whose
 * InnerException is the original. Report results arrive as a compressed byte array that sxCompress
 * turns into a SecReportDataSet. GetReportResultPage then has GetPage cut its Security_Report_Data
 * rows into numbered pages listed as parts, and GetReportsHistory adds a relation between the two
 * history tables before returning them.
 */
using SecReport.Core.DataSets;
using SecReport.Core.WS;
using SecReportViewer.SecReportWS;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Net;

namespace SecReportViewer
{
    public class wsHelperEngine
    {
        /// <summary>
        /// Created on the first read of oWSService and reused by all later calls on this instance.
        /// </summary>
        private SecReportWS.SecReportWS _oWSService;

        public SecReportWS.SecReportWS oWSService
        {
            get
            {
                try
                {
                    if (_oWSService == null)
                        _oWSService = new SecReportWS.SecReportWS();

                    return _oWSService;
                }
                catch (Exception ex)
                {
                    // If the proxy constructor fails, the error reaches the caller and the field
                    // stays null, so the next read tries again.
                    throw ex;
                }
            }
        }

        public wsHelperEngine(string sURL)
        {
            // The URL comes from the WebServiceUrl app setting, and this first read of oWSService
            // creates the proxy.
            oWSService.Url = Convert.ToString(ConfigurationManager.AppSettings["WebServiceUrl"]);
            oWSService.Credentials = CredentialCache.DefaultCredentials;
        }

        /// <summary>
        /// הפונקציה מקבלת את תוצאות הדוח בגרסה דחוסה ומחזירה אותן כסט נתונים
        /// </summary>
        /// <param name="sFileName">  שם הקובץ</param>
        internal SecReportDataSet GetReportResult(string sFileName)
        {
            try
            {
                // The service returns the whole result compressed; it is inflated here into a full
                // SecReportDataSet.
                byte[] oData = oWSService.GetReportResultCompressed(sFileName);
                return sxCompress.GetDataSetFromCompressedByteArray(oData);
            }
            catch (Exception ex)
            {
                throw new Exception("An unecxpected error was occured during GetReportResult.", ex);
            }
        }

        
        /// <summary>
        /// הפונקציה מקבלת גרסה קומפרסטית של הריפורטים וכן את מספר העמוד והססבב עמודים ברשימת הריפרוטים ומפרקת אותם לעמוד
        /// </summary>
        /// <param name="sFileName">  שם הקובץ</param>
        /// <param name="iPage"> מספר עמוד</param>
        /// <param name="dsParts">  רשימת חלקי הדוח</param>
        /// <returns>SecReport.Core.DataSets.SecReportDataSet.Security_Report_DataDataTable מחזירה</returns>
        internal SecReportDataSet.Security_Report_DataDataTable GetReportResultPage(string sFileName, int iPage, out dsParts dsParts)
        {
            try
            {                
                // Each call downloads and decompresses the whole report and rebuilds every page,
                // keeping only the one asked for. Paging through a report therefore repeats the
                // full transfer once per page, and GetPage's own wrapped exception is wrapped
                // again here.
                byte[] oData = oWSService.GetReportResultCompressed(sFileName);
                SecReportDataSet dsSecReport = sxCompress.GetDataSetFromCompressedByteArray(oData);
                return GetPage(iPage, dsSecReport, out dsParts);
            }
            catch (Exception ex)
            {
                throw new Exception("An unecxpected error was occured during GetReportResult.", ex);
            }
        }

        /// <summary>
        /// הפונקציה מחזירה עמוד מסויים בהתאם ל
        /// 1. הרכבת העמוד
        /// 2.החזרת העמוד
        /// </summary>
        /// <param name="iPage">מספר עמוד</param>
        /// <param name="dsParts">SecReport.Core.DataSets.dsParts מאגר נתונים מסוג </param>
        /// <returns>SecReport.Core.DataSets.SecReportDataSet.Security_Report_DataDataTable מחזירה</returns>
        private SecReportDataSet.Security_Report_DataDataTable GetPage(int iPage, SecReportDataSet dsSecReport, out dsParts dsParts)
        {
            // Splits the report rows, in table order, into pages of iPageSize rows and returns
            // page iPage, counting from 1, while dsParts gets one "Part n" row per page. Example
            // with 1,300 rows and size 600: pages 1 and 2 hold 600 rows each, page 3 holds 100,
            // and dsParts lists Part 1 to Part 3. With 1,200 rows only two pages are made.
            int iCount = 0;
            int iPageSize = 600;
            int iLocalCounter = 0;
            try
            {
                try
                {
                    // ReportPageSize overrides the default of 600 only when it is set and parses
                    // to a positive number. A missing, zero, negative or unparseable value leaves
                    // 600, and the parse error is swallowed by the empty catch.
                    int iPS_fromconfig = iPageSize;
                    string sPageSize = Convert.ToString(ConfigurationManager.AppSettings["ReportPageSize"]);
                    if (!string.IsNullOrEmpty(sPageSize))
                        iPS_fromconfig = Convert.ToInt32(sPageSize);
                    if (iPS_fromconfig > 0)
                        iPageSize = iPS_fromconfig;
                }
                catch
                {
                }

                //Create new parts dataset
                dsParts = new dsParts();

                if (dsSecReport == null)
                    throw new Exception("Data object is null.");

                        
                Dictionary<int, SecReportDataSet.Security_Report_DataDataTable> dictDataTables = null;
                dictDataTables = new Dictionary<int, SecReportDataSet.Security_Report_DataDataTable>();

                SecReportDataSet.Security_Report_DataDataTable tblToFill = new SecReportDataSet.Security_Report_DataDataTable();
                // BeginLoadData turns off notifications, index upkeep and constraints while rows
                // are imported; EndLoadData on each finished page turns them back on.
                tblToFill.BeginLoadData();

                #region Create pages
                foreach (SecReportDataSet.Security_Report_DataRow dr in dsSecReport.Security_Report_Data)
                {
                    // ImportRow copies the row, with its values and row state, into the page table
                    // and leaves the source table unchanged.
                    tblToFill.ImportRow(dr);
                    iLocalCounter += 1;

                    if (iLocalCounter == iPageSize)
                    {
                        iCount += 1;
                        // The counter restarts at 0, so every page holds iPageSize rows.
                        iLocalCounter = 0;

                        tblToFill.EndLoadData();
                        dictDataTables.Add(iCount, tblToFill);

                        //Create part
                        dsParts.PartsRow dr_Part = dsParts.Parts.NewPartsRow();
                        dr_Part["Part"] = "Part " + iCount.ToString();
                        dsParts.Parts.Rows.Add(dr_Part);

                        // A fresh table starts the next page, so each dictionary entry keeps its
                        // own rows.
                        tblToFill = new SecReportDataSet.Security_Report_DataDataTable();
                    }                   
                }

                // The tail table is kept only when it received rows after the last full page.
                // An empty report adds no page at all.
                if (iLocalCounter > 0)
                {
                    iCount += 1;
                    tblToFill.EndLoadData();
                    dictDataTables.Add(iCount, tblToFill);

                    //Create part
                    dsParts.PartsRow dr_Part = dsParts.Parts.NewPartsRow();
                    dr_Part["Part"] = "Part " + iCount.ToString();
                    dsParts.Parts.Rows.Add(dr_Part);
                }
                #endregion Create pages

                // A number past the last page returns null, as does any page of an empty report. A
                // number of 0 or below has no key, so the lookup throws and is rethrown below with
                // the page number.
                if (iPage <= dictDataTables.Count)
                    return dictDataTables[iPage];
                else
                    return null;
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error was occured during get report data page number " + iPage, ex);
            }
        }

        /// <summary>
        /// מחזירה את הגדרות הדוחות האוטומטיים
        /// </summary>
        /// <returns>SecReport.Core.DataSets.dsAutoReportConfig</returns>
        internal dsAutoReportConfig GetAutoReportConfig()
        {
            try
            {
                return oWSService.GetAutoReportConfig();
            }
            catch (Exception ex)
            {
                throw new Exception("An unecxpected error was occured during GetAutoReportConfig.", ex);
            }
        }
        
        /// <summary>
        ///  מחזירה את הדוח להשוואה החל מתאריך נתון
        /// </summary>
        /// <param name="sCompareWithReport">שם הקובץ</param>
        /// <param name="dtmSinceDate"> תאריך התחלה</param>
        /// <returns>string</returns>
        internal string GetReportToCompareWith(string sCompareWithReport, DateTime dtmSinceDate)
        {
            try
            {
                return oWSService.GetReportToCompareWith(sCompareWithReport, dtmSinceDate);
            }
            catch (Exception ex)
            {
                throw new Exception("An unecxpected error was occured during GetReportToCompareWith.", ex);
            }
        }

        /// <summary>
        /// הפונקציה מחזירה את כל הצפיות בדוח
        /// </summary>
        /// <returns>dsSavedReports</returns>
        public dsSavedReports GetReportsHistory()
        {
            // This empty dataset is replaced by the service's result, so a null from the service
            // is returned as null.
            dsSavedReports dsResult = new dsSavedReports();
            try
            {
                dsResult = oWSService.GetReportsHistory();

                // The relation ties each Saved_Reports row to its Reports_View_Dates rows by
                // iReportId. The false argument adds no unique or foreign key constraints, so a
                // view date whose report row is absent does not fail.
                if (dsResult != null)
                {
                    //Create relations
                    DataRelation dr = new DataRelation(
                    "SavedReports_ReportsViewDates",
                    new DataColumn[] { dsResult.Saved_Reports.iReportIdColumn },
                    new DataColumn[] { dsResult.Reports_View_Dates.iReportIdColumn }, false);

                    dsResult.Relations.Add(dr);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("An unecxpected error was occured during GetReportsHistory.", ex);
            }
            return dsResult;
        }

        /// <summary>
        /// מחזירה את השנוים בין 2 דוחות
        /// </summary>
        /// <param name="sOlderReportName">שם הדוח הישן</param>
        /// <param name="sNewerReportName">שם הדוח החדש יותר</param>
        internal DataSet CompareReports(string sOlderReportName, string sNewerReportName)
        {
            try
            {
                return oWSService.CompareReports(sOlderReportName, sNewerReportName);
            }
            catch (Exception ex)
            {
                throw new Exception("An unecxpected error was occured during CompareReports.", ex);
            }
        }

        /// <summary>
        /// הפונקציה מוסיפה רשומה לדוח 
        /// </summary>
        /// <param name="sReportName">שם הדוח</param>
        /// <param name="sUserName">שם המשתמש</param>
        /// <param name="sUserHostAddress">כתובת</param>
        internal void AddReportViewDateRecord(string sReportName, string sUserName, string sUserHostAddress)
        {
            try
            {
                // Nothing comes back from the service, so a failure shows only as the wrapped
                // exception.
                oWSService.AddReportViewDateRecord(sReportName, sUserName, sUserHostAddress);
            }
            catch (Exception ex)
            {
                throw new Exception("An unecxpected error was occured during AddReportViewDateRecord.", ex);
            }
        }

        /// <summary>
        /// מחזירה את נתיב הדוחות שנשמרו במערכת
        /// </summary>
        /// <returns>string</returns>
        internal string GetSavedReportsFilePath()
        {
            try
            {
                return oWSService.GetSavedReportsFilePath();
            }
            catch (Exception ex)
            {
                throw new Exception("An unecxpected error was occured during GetSavedReportsFilePath.", ex);
            }
        }

        internal PrintConfigRetO GetReportPrintConfig(string reportName)
        {
            try
            {
                // Returns the service's PrintConfigRetO for the named report unchanged.
                return oWSService.GetReportPrintConfig(reportName);
            }
            catch (Exception ex)
            {
                throw new Exception("An unecxpected error was occured during GetReportPrintConfig.", ex);
            }
        }
    }
}
