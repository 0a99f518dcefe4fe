// Stand-in for Telerik Reporting (namespaces Telerik.Reporting and Telerik.ReportViewer.WebForms):
// a Report holds its DataSource, and the Web Forms ReportViewer renders that report's data rows
// (DataSet's first table, DataTable, DataView or any IEnumerable) as an HTML table; the viewer keeps
// its Report across postbacks in the session, under its UniqueID.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Reporting
{
    public class Report : Component
    {
        public object DataSource { get; set; }
    }
}

namespace Telerik.ReportViewer.WebForms
{
    public class ReportViewer : WebControl
    {
        public ReportViewer() : base(HtmlTextWriterTag.Div) { }

        private Telerik.Reporting.Report _oReport;

        public Telerik.Reporting.Report Report
        {
            get
            {
                if (_oReport == null && Page != null && Page.IsPostBack && Context?.Session != null)
                    _oReport = Context.Session[UniqueID] as Telerik.Reporting.Report;
                return _oReport;
            }
            set
            {
                _oReport = value;
                if (Context?.Session != null) Context.Session[UniqueID] = value;
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            object oSource = Report == null ? null : Report.DataSource;
            DataSet ds = oSource as DataSet;
            if (ds != null) oSource = ds.Tables.Count > 0 ? ds.Tables[0] : null;
            DataTable dt = oSource as DataTable;
            if (dt != null) oSource = dt.DefaultView;
            IEnumerable oRows = oSource as IEnumerable;
            if (oRows == null) return;

            PropertyDescriptorCollection props = oSource is ITypedList ? ((ITypedList)oSource).GetItemProperties(null) : null;
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            bool bHeader = false;
            foreach (object oRow in oRows)
            {
                if (props == null) props = TypeDescriptor.GetProperties(oRow);
                if (!bHeader) { RenderHeader(writer, props); bHeader = true; }
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                foreach (PropertyDescriptor p in props)
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    writer.WriteEncodedText(Convert.ToString(p.GetValue(oRow)));
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
            }
            if (!bHeader && props != null) RenderHeader(writer, props);
            writer.RenderEndTag();
        }

        private static void RenderHeader(HtmlTextWriter writer, PropertyDescriptorCollection props)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            foreach (PropertyDescriptor p in props)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Th);
                writer.WriteEncodedText(p.DisplayName);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }
    }
}
