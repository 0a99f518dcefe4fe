<%@ Page Language="C#" AutoEventWireup="true" Inherits="WSSecReport.ReportDifViewer" %>
<%@ Register Assembly="Telerik.Reporting" Namespace="Telerik.ReportViewer.WebForms" TagPrefix="telerik" %>
<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head id="Head1" runat="server">
    <title>SecReport - report differences</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Image ID="imageBanner" runat="server" AlternateText="SecReport Enterprise" />
        <asp:Menu ID="Menu1" runat="server" Orientation="Horizontal" OnMenuItemClick="Menu1_MenuItemClick">
            <Items>
                <asp:MenuItem Text="Removed permissions" Value="0" />
                <asp:MenuItem Text="Added permissions" Value="1" />
            </Items>
        </asp:Menu>
        <asp:MultiView ID="MultiView2" runat="server" ActiveViewIndex="0">
            <asp:View ID="Tab1" runat="server">
                <asp:ListBox ID="lst1" runat="server" AutoPostBack="true" Rows="1" OnSelectedIndexChanged="lst1_SelectedIndexChanged" />
                <telerik:ReportViewer ID="ReportViewer1" runat="server" />
            </asp:View>
            <asp:View ID="Tab2" runat="server">
                <asp:ListBox ID="lst2" runat="server" AutoPostBack="true" Rows="1" OnSelectedIndexChanged="lst2_SelectedIndexChanged" />
                <telerik:ReportViewer ID="ReportViewer2" runat="server" />
            </asp:View>
        </asp:MultiView>
        <asp:Label ID="lblReportName1" runat="server" />
        <asp:Label ID="lblReportName2" runat="server" />
    </form>
</body>
</html>
