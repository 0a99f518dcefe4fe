namespace WSSecReport
{
    public partial class ReportPage
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.DropDownList cmbCompareWith;

        protected global::System.Web.UI.WebControls.Button btnCompare;

        protected global::System.Web.UI.WebControls.ListBox lstParts;

        protected global::Telerik.ReportViewer.WebForms.ReportViewer ReportViewer1;
    }
}
