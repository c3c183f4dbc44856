<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.UnitMonthlyEmpAmount" %>
<%@ Register TagPrefix="hr" Namespace="Kingdee.ERP.HRMS.VALRINORWebControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>组织每月实有人数统计表</title></head>
<body>
    <form id="form1" runat="server">
        <asp:LinkButton ID="lbnSelectRange" runat="server" OnClientClick="parent.location.href = '../Public/ReportFilter.aspx?IsReport=true&Type=UnitMonthlyEmpAmountRpt&path=../Report/UnitMonthlyEmpAmount_Default.aspx'; return false;">返回条件</asp:LinkButton>
        <input type="button" value="打印" onclick="window.print()" />
        <input type="hidden" id="statYear" runat="server" /><input type="hidden" id="statLevel" runat="server" /><input type="hidden" id="unitcode" runat="server" />
        <hr:HRPrint ID="myLedger" runat="server" />
        <script type="text/javascript"><asp:Literal ID="ltblob" runat="server" /></script>
    </form>
</body>
</html>
