<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.YearlyHRPlanToDept" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>年度人力资源规划表</title>
    <style type="text/css">table.ledger { border-collapse: collapse; } table.ledger td { border: 1px solid #999; padding: 2px 6px; white-space: pre; }</style>
    <script type="text/javascript" src="ReportLedger.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="unitcode" runat="server" /><input type="hidden" id="statLevel" runat="server" />
        <div>统计年度：<%= StatYear %>年（到<%= StatMonth %>月）；每月依次为规划编制数、实际编制数、在编人数、任职人数、实际人数、空缺（与规划编制数比较）、空缺（与实际编制数比较），第一组为年初</div>
        <a href="#" onclick="ledgerPageSetup('HrWebUIV92.Report.YearlyHRPlanToDept'); return false;">页面设置</a>
        <table id="ledger" class="ledger"></table>
        <script type="text/javascript">
            <asp:Literal ID="ltblob" runat="server" />
<%= _javascript %>
            // 各行（<%= _rows %>行，含两行表头）
            ledgerDraw('ledger', '', 200);
        </script>
    </form>
</body>
</html>
