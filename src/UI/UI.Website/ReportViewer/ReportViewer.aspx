<%@ Page Language="C#" AutoEventWireup="true" CodeFile="ReportViewer.aspx.cs" Inherits="ReportViewer_ReportViewer" %>
<%-- Stand-in for the report engine: lists, as a plain table, the requests that the encrypted filters select. --%>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Report</title>
</head>
<body>
    <form id="form1" runat="server">
        <h2><asp:Literal ID="litReportName" runat="server" /></h2>
        <asp:GridView ID="grdReport" runat="server" AutoGenerateColumns="true" EmptyDataText="No records." CssClass="grid" />
    </form>
</body>
</html>
