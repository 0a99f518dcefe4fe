#region

using System;
using System.Web;
using System.Web.UI.WebControls;
using SecReport.Core.DataSets;
using SecReportViewer;

#endregion

namespace WSSecReport
{
    /// <summary>
    /// The page that the mailed link of a scheduled report opens (ReportPage.aspx?ReportName=..): the
    /// report's rows by parts, and the earlier results of the same report to compare it with.
    /// </summary>
    public partial class ReportPage : System.Web.UI.Page
    {
        #region Methods

        private string sReportName
        {
            get { return Server.UrlDecode(Request.QueryString["ReportName"]); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // The first load happens only on the initial GET with the name present. Postbacks
                // are driven by the part list and the compare button instead.
                if (!string.IsNullOrEmpty(sReportName) && !IsPostBack)
                {
                    ReportDifViewer.UpdateReportViewDate(sReportName);
                    LoadPage(1);
                    LoadCompareWith();
                }
            }
            catch (Exception ex)
            {
                Response.Write(HttpUtility.HtmlEncode(ex.Message));
            }
        }

        private void LoadPage(int iPage)
        {
            dsParts dsParts;
            wsHelperEngine wsHelperEngine = new wsHelperEngine(Request.Url.AbsoluteUri);
            SecurityReporter.Reports.SecReport report = new SecurityReporter.Reports.SecReport();
            report.DataSource = wsHelperEngine.GetReportResultPage(sReportName, iPage, out dsParts);
            ReportViewer1.Report = report;
            // The part list is filled on the first load only, and shown when there are two parts or more.
            if (lstParts.Items.Count == 0)
                foreach (dsParts.PartsRow rlt in dsParts.Parts)
                    lstParts.Items.Add(rlt.Part);
            lstParts.Visible = (lstParts.Items.Count > 1);
        }

        private void LoadCompareWith()
        {
            wsHelperEngine wsHelperEngine = new wsHelperEngine(Request.Url.AbsoluteUri);
            dsSavedReports dsHistory = wsHelperEngine.GetReportsHistory();
            dsSavedReports.Saved_ReportsRow drThis = null;
            foreach (dsSavedReports.Saved_ReportsRow dr in dsHistory.Saved_Reports.Rows)
                if (dr.sFileName == sReportName) drThis = dr;
            // The earlier results of the same configuration, newest first, as GetReportToCompareWith
            // looks for them; its pick is the one selected.
            if (drThis != null)
                foreach (dsSavedReports.Saved_ReportsRow dr in dsHistory.Saved_Reports.Select("", "dtIssuedOn DESC"))
                    if (dr.sConfigId == drThis.sConfigId && dr.sFileName != sReportName && dr.dtIssuedOn <= drThis.dtIssuedOn)
                    {
                        CompareWithComboItem oItem = new CompareWithComboItem(dr.iReportId, dr.dtIssuedOn, Convert.ToString(dr["sIssuedBy"]), dr.sFileName);
                        cmbCompareWith.Items.Add(new ListItem(oItem.ToString(), oItem.sFileName));
                    }
            if (cmbCompareWith.Items.Count > 0)
                cmbCompareWith.SelectedValue = wsHelperEngine.GetReportToCompareWith(sReportName, drThis.dtIssuedOn);
            else
            {
                cmbCompareWith.Items.Add(new CompareWithComboItem(CompareWithComboItem.e_DummyTooltipType.NoReports).ToString());
                btnCompare.Enabled = false;
            }
        }

        #endregion

        protected void lstParts_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list index is 0-based and parts are 1-based.
            LoadPage(lstParts.SelectedIndex + 1);
        }

        protected void btnCompare_Click(object sender, EventArgs e)
        {
            // The chosen earlier report is the older one, this report the newer.
            Response.Redirect("ReportDifViewer.aspx?OlderReportName=" + Server.UrlEncode(cmbCompareWith.SelectedValue) + "&NewerReportName=" + Server.UrlEncode(sReportName));
        }
    }
}
