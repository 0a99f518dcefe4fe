namespace WSSecReport
{
    public partial class ReportDifViewer
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Image imageBanner;

        protected global::System.Web.UI.WebControls.Menu Menu1;

        protected global::System.Web.UI.WebControls.MultiView MultiView2;

        protected global::System.Web.UI.WebControls.View Tab1;

        protected global::System.Web.UI.WebControls.ListBox lst1;

        protected global::Telerik.ReportViewer.WebForms.ReportViewer ReportViewer1;

        protected global::System.Web.UI.WebControls.View Tab2;

        protected global::System.Web.UI.WebControls.ListBox lst2;

        protected global::Telerik.ReportViewer.WebForms.ReportViewer ReportViewer2;

        protected global::System.Web.UI.WebControls.Label lblReportName1;

        protected global::System.Web.UI.WebControls.Label lblReportName2;
    }
}
