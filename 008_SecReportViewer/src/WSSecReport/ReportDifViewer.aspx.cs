/*
 * Shows two security reports side by side, the older one in ReportViewer1 and the newer one in
 * ReportViewer2, from a comparison fetched through wsHelperEngine. Page_Load, on the first request
 * with both names in the query string, records the view and calls LoadPage for part 1 of each
 * report. LoadPage asks GetPage for the compared data, which cuts each result into parts of a
 * configured size and keeps only the chosen part's rows, then binds both sets and fills the part
 * lists. A selection in either list reloads both viewers with the names read back from the labels.
 */
#region

using System;
using System.Configuration;
using System.Data;
using System.Web;
using SecReport.Core.DataSets;
using SecReportViewer;
using dsParts = SecReport.Core.DataSets.dsParts;

#endregion

namespace WSSecReport
{
    public partial class ReportDifViewer : System.Web.UI.Page
    {
        #region Methods

        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing parameter gives null, which the check below treats like an empty name, so
            // nothing is loaded.
            string sOlderReportName = Server.UrlDecode(Request.QueryString["OlderReportName"]);
            string sNewerReportName = Server.UrlDecode(Request.QueryString["NewerReportName"]);
            try
            {
                // Postbacks skip this block; the labels set here carry the names to the list
                // handlers, which call LoadPage themselves.
                if (!string.IsNullOrEmpty(sOlderReportName) && !string.IsNullOrEmpty(sNewerReportName) && !IsPostBack)
                {
                    lblReportName1.Text = HttpUtility.HtmlEncode(sOlderReportName);
                    lblReportName2.Text = HttpUtility.HtmlEncode(sNewerReportName);
                    UpdateReportViewDate(sNewerReportName);
                    LoadPage(sOlderReportName, sNewerReportName, 1, 1);
                }
            }
            catch (Exception ex)
            {
                // Errors from loading, including the wrapped ones LoadPage throws, end up here as
                // encoded text in the response instead of an error page.
                Response.Write(HttpUtility.HtmlEncode(ex.Message));
            }
        }

        private void LoadPage(string sOlderReportName, string sNewerReportName, int iPage1, int iPage2)
        {
            try
            {
                SecReportDataSet dsSecReport1;
                SecReportDataSet dsSecReport2;
                dsParts dsParts1 = new dsParts();
                dsParts dsParts2 = new dsParts();
                dsSecReport1 = new SecReportDataSet();
                dsSecReport2 = new SecReportDataSet();
                GetPage(sOlderReportName, sNewerReportName, iPage1, iPage2, ref dsSecReport1, ref dsSecReport2, ref dsParts1, ref dsParts2);
                // An existing report object is reused on postback and only its data source is
                // replaced; on the first load a new one is created.
                SecurityReporter.Reports.SecReport report = ReportViewer1.Report == null
                                                               ? new SecurityReporter.Reports.SecReport()
                                                               : (SecurityReporter.Reports.SecReport)ReportViewer1.Report;
                SecurityReporter.Reports.SecReport report2 = ReportViewer2.Report == null
                                                               ? new SecurityReporter.Reports.SecReport()
                                                               : (SecurityReporter.Reports.SecReport)ReportViewer2.Report;
                // GetPage left only the rows of the chosen parts in the two sets.
                report.DataSource = dsSecReport1;
                ReportViewer1.Report = report;
                report2.DataSource = dsSecReport2;
                ReportViewer2.Report = report2;
                // The lists are filled only while empty, so on postback the part names built on
                // the first load stay, the user's selection is kept, and the newly built dsParts1
                // and dsParts2 go unused.
                if (lst1.Items.Count == 0)
                    foreach (dsParts.PartsRow rlt in dsParts1.Parts)
                        lst1.Items.Add(rlt.Part);
                if (lst2.Items.Count == 0)
                    foreach (dsParts.PartsRow rlt in dsParts2.Parts)
                        lst2.Items.Add(rlt.Part);
                // A list is shown only when its report has two or more parts; with one part or
                // none there is nothing to choose.
                lst1.Visible = (lst1.Items.Count > 1);
                lst2.Visible = (lst2.Items.Count > 1);
            }
            catch (Exception ex)
            {
                // The caught exception is kept as the inner exception, and the message names the
                // two part numbers that were requested.
                throw new Exception(
                    "An unexpected error was occured during LoadPage numbers (" + iPage1.ToString() + "," + iPage2.ToString() + ")",
                    ex);
            }
        }

        private DataTable GetPage(int iPage, SecReportDataSet dsSecReport, out dsParts dsParts)
        {
            int nPart = 0;
            // 600 rows per part is the default; ReportPageSize in appSettings replaces it only
            // when it parses as a positive integer. A missing, zero, negative or non-numeric value
            // leaves 600, since a parse error is swallowed by the empty catch below.
            int nPageSize = 600;
            int nPageRecord = 0;
            try
            {
                try
                {
                    int nPageSizeConfigValue = nPageSize;
                    string sPageSizeConfigValue = Convert.ToString(ConfigurationManager.AppSettings["ReportPageSize"]);
                    if (!string.IsNullOrEmpty(sPageSizeConfigValue))
                        nPageSizeConfigValue = Convert.ToInt32(sPageSizeConfigValue);
                    if (nPageSizeConfigValue > 0)
                        nPageSize = nPageSizeConfigValue;
                }
                catch
                {
                }
                // Each call starts a new parts list, so the part names match this data set alone.
                dsParts = new dsParts();
                if (dsSecReport == null) throw new Exception("Data object is null.");
                System.Collections.Generic.Dictionary<int, DataTable> dtPages = null;
                dtPages = new System.Collections.Generic.Dictionary<int, DataTable>();
                DataTable dt = dsSecReport.Security_Report_Data.Clone();
                dt.BeginLoadData();
                // With 1300 rows and a page size of 600, parts 1 and 2 get 600 rows each and the
                // remaining 100 go to part 3 below, giving the names Part 1 to Part 3.
                foreach (SecReportDataSet.Security_Report_DataRow rSource in dsSecReport.Security_Report_Data.Rows)
                {
                    dt.ImportRow(rSource);
                    nPageRecord++;
                    if (nPageRecord == nPageSize)
                    {
                        nPart++;
                        // The counter restarts at 0, so every part holds nPageSize rows.
                        nPageRecord = 0;
                        dt.EndLoadData();
                        dtPages.Add(nPart, dt);
                        dsParts.PartsRow row = dsParts.Parts.NewPartsRow();
                        row["Part"] = "Part " + nPart.ToString();
                        dsParts.Parts.Rows.Add(row);
                        dt = dsSecReport.Security_Report_Data.Clone();
                    }
                }
                // A last part is added only when rows remain after the last full part. An empty
                // source produces no parts at all.
                if (nPageRecord > 0)
                {
                    nPart++;
                    dt.EndLoadData();
                    dtPages.Add(nPart, dt);
                    dsParts.PartsRow row = dsParts.Parts.NewPartsRow();
                    row["Part"] = "Part " + nPart.ToString();
                    dsParts.Parts.Rows.Add(row);
                }
                // Part numbers start at 1: a number past the last part returns null, while 0 or
                // below is not a key in dtPages and throws, which the catch wraps.
                if (iPage <= dtPages.Count)
                    return dtPages[iPage];
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error was occured during get report data page number " + iPage.ToString(), ex);
            }
        }

        private void GetPage(string sOlderReportName, string sNewerReportName, int iPage1, int iPage2, ref SecReportDataSet dsResults1, ref SecReportDataSet dsResults2, ref dsParts dsParts1, ref dsParts dsParts2)
        {
            try
            {
                dsResults1 = new SecReportDataSet();
                dsResults2 = new SecReportDataSet();
                DataTable dtResults1;
                DataTable dtResults2;
                DataSet ds;
                // The comparison is fetched again on every call, so each list change makes a new
                // service call; table 0 belongs to the older report and table 1 to the newer one.
                wsHelperEngine wsHelperEngine = new wsHelperEngine(Request.Url.AbsoluteUri);
                ds = wsHelperEngine.CompareReports(sOlderReportName, sNewerReportName);
                dtResults1 = ds.Tables[0];
                dtResults2 = ds.Tables[1];
                SecReport.Core.sxSecReportLocal SecReport = new SecReport.Core.sxSecReportLocal(string.Empty);
                // GetComparedResultData replaces the two sets created above through its out
                // parameters.
                SecReport.GetComparedResultData(dtResults1, dtResults2, out dsResults1, out dsResults2);
                // Only the chosen parts are bound: each set keeps the rows of its part.
                DataTable dtPage1 = GetPage(iPage1, dsResults1, out dsParts1);
                DataTable dtPage2 = GetPage(iPage2, dsResults2, out dsParts2);
                // The full results are cleared and only the chosen part is merged back, so each
                // viewer gets at most one part; a null part leaves the table empty.
                dsResults1.Security_Report_Data.Clear();
                dsResults2.Security_Report_Data.Clear();
                if (dtPage1 != null) dsResults1.Security_Report_Data.Merge(dtPage1);
                if (dtPage2 != null) dsResults2.Security_Report_Data.Merge(dtPage2);
            }
            catch (Exception ex)
            {
                // Failures are written into the response and not rethrown, so LoadPage goes on
                // binding whatever sets and part lists were assigned before the failure.
                Response.Write(HttpUtility.HtmlEncode(ex.Message));
            }
        }

        /// <summary>
        /// Builds a difference report bound to the first table of the given set; the catch wraps
        /// any error, such as a null set, and keeps it as the inner exception.
        /// </summary>
        private SecurityReporter.Reports.SecDifReport GetReport(SecReportDataSet dsSecReport)
        {
            try
            {
                SecurityReporter.Reports.SecDifReport Report = new SecurityReporter.Reports.SecDifReport();
                Report.DataSource = dsSecReport.Tables[0];
                return Report;
            }
            catch (Exception ex)
            {
                throw new Exception("An error was ocuured during Create Report.", ex);
            }
        }

        /// <summary>
        /// Records that the current request viewed the report; ReportPage records its views here too.
        /// </summary>
        internal static void UpdateReportViewDate(object reportName)
        {
            HttpRequest Request = HttpContext.Current.Request;
            wsHelperEngine wsHelperEngine = new wsHelperEngine(Request.Url.AbsoluteUri);
            string sUserName = null;
            sUserName = Convert.ToString(HttpContext.Current.User.Identity.Name);
            // An unauthenticated request has an empty identity name, so the record is stored under
            // Anonymous together with the client's host address.
            if (string.IsNullOrEmpty(sUserName)) sUserName = "Anonymous";
            wsHelperEngine.AddReportViewDateRecord(Convert.ToString(reportName), sUserName, Request.UserHostAddress);
        }

        #endregion

        protected void lst1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The labels hold HTML-encoded names, so they are decoded back to the raw report
            // names. The list index is 0-based and parts are 1-based, hence the +1; a list with
            // no selection stands for part 1.
            LoadPage(HttpUtility.HtmlDecode(this.lblReportName1.Text), HttpUtility.HtmlDecode(this.lblReportName2.Text), Math.Max(lst1.SelectedIndex, 0) + 1, Math.Max(lst2.SelectedIndex, 0) + 1);
        }

        protected void lst2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both part numbers are passed, so the other viewer reloads with its current
            // selection (part 1 when it has none).
            LoadPage(HttpUtility.HtmlDecode(this.lblReportName1.Text), HttpUtility.HtmlDecode(this.lblReportName2.Text), Math.Max(lst1.SelectedIndex, 0) + 1, Math.Max(lst2.SelectedIndex, 0) + 1);
        }

        protected void Menu1_MenuItemClick(object sender, System.Web.UI.WebControls.MenuEventArgs e)
        {
            // Each menu item's Value must be the index of a view in MultiView2, such as Tab1 or
            // Tab2; a non-numeric value makes int.Parse throw.
            this.MultiView2.ActiveViewIndex = int.Parse(e.Item.Value);
        }
    }
}
