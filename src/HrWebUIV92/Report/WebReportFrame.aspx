<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.WebReportFrame" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>报表设计</title></head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="strSql" runat="server" />
        <input type="hidden" id="TypeNum" runat="server" />
        <input type="hidden" id="rsXmlSrc" runat="server" />
        <input type="hidden" id="formatXml" runat="server" />
        <input type="hidden" id="reportName" runat="server" />
        <input type="hidden" id="reportId" runat="server" />
        <input type="hidden" id="ReportType" runat="server" />
        <input type="hidden" id="userType" runat="server" />
        <input type="hidden" id="CurrReportName" runat="server" />
        <asp:LinkButton ID="lbnCreateRsXml" runat="server">取数</asp:LinkButton>
        <asp:LinkButton ID="lbnDeleteRsXml" runat="server">删除数据</asp:LinkButton>
        <asp:LinkButton ID="lbnGetFormatXml" runat="server">打开报表</asp:LinkButton>
        <asp:LinkButton ID="lbnSaveFormatXml" runat="server">另存为</asp:LinkButton>
        <asp:LinkButton ID="lbnCoverSaveFormatXml" runat="server">保存</asp:LinkButton>
        <asp:LinkButton ID="lbnIssueReport" runat="server">发布</asp:LinkButton>
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
