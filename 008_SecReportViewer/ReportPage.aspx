<%@ Page Language="C#" AutoEventWireup="true" Inherits="WSSecReport.ReportPage" %>
<%@ Register Assembly="Telerik.Reporting" Namespace="Telerik.ReportViewer.WebForms" TagPrefix="telerik" %>
<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head id="Head1" runat="server">
    <title>SecReport - report</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:DropDownList ID="cmbCompareWith" runat="server" />
        <asp:Button ID="btnCompare" runat="server" Text="Compare" OnClick="btnCompare_Click" />
        <asp:ListBox ID="lstParts" runat="server" AutoPostBack="true" Rows="1" OnSelectedIndexChanged="lstParts_SelectedIndexChanged" />
        <telerik:ReportViewer ID="ReportViewer1" runat="server" />
    </form>
</body>
</html>
