<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.EmpRedeployInfoByProc" %>
<%@ Register TagPrefix="hr" Namespace="Kingdee.ERP.HRMS.VALRINORWebControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>职员异动情况分析表</title></head>
<body>
    <form id="form1" runat="server">
        <asp:LinkButton ID="lbnSelectRange" runat="server" OnClientClick="parent.location.href = '../Public/ReportFilter.aspx?IsReport=true&Type=EmpRedeployInfo&path=../Report/EmpRedeployInfo_Default.aspx'; return false;">返回条件</asp:LinkButton>
        <input type="button" value="打印" onclick="window.print()" />
        统计期间：<%= Server.HtmlEncode(SumEndDate) %>&nbsp;&nbsp;统计单位：<%= Server.HtmlEncode(Unit) %>
        <input type="hidden" id="unitcode" runat="server" /><input type="hidden" id="statLevel" runat="server" />
        <hr:HRPrint ID="myLedger" runat="server" />
        <script type="text/javascript"><asp:Literal ID="ltblob" runat="server" /></script>
    </form>
</body>
</html>
