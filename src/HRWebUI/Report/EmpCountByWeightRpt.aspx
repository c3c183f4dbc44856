<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Report.EmpCountByWeightRpt" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>加权人数统计表</title>
    <style type="text/css">table.ledger { border-collapse: collapse; } table.ledger td { border: 1px solid #999; padding: 2px 6px; white-space: pre; }</style>
    <script type="text/javascript" src="ReportLedger.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div><asp:Literal ID="ltTitle" runat="server" /></div>
        <a href="#" onclick="ledgerPageSetup('HRWebUI.Report.EmpCountByWeightRpt'); return false;">页面设置</a>
        <table id="ledger" class="ledger"></table>
        <script type="text/javascript">
            <asp:Literal ID="ltblob" runat="server" />
<%= m_javascript %>
            // 表头与各行（<%= m_rows %>行，当前行<%= m_currRow %>）：序号、组织单元、各期间、加权平均人数
            ledgerDraw('ledger', '<%= m_title %>', <%= m_cols %>);
        </script>
        <%-- 原台账控件的列宽、列对齐（VBScript），浏览器不执行 --%>
        <script type="text/vbscript"><%= m_widthSet %>
<%= m_alignSet %>
<%= m_vbscript %></script>
    </form>
</body>
</html>
