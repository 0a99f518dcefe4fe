namespace SecurityReporter.Reports
{
    /// <summary>
    /// The permissions report of one result: the viewer shows the rows of its DataSource (a
    /// SecReportDataSet's Security_Report_Data table).
    /// </summary>
    public class SecReport : Telerik.Reporting.Report
    {
    }

    /// <summary>
    /// The differences report: the viewer shows the rows of its DataSource (a difference table).
    /// </summary>
    public class SecDifReport : Telerik.Reporting.Report
    {
    }
}
