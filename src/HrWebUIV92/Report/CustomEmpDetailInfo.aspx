<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.CustomEmpDetailInfo" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title><%= ReportName %></title>
    <style type="text/css">table.ledger { border-collapse: collapse; } table.ledger td { border: 1px solid #999; padding: 2px 6px; white-space: pre; }
        @media print { .noprint { display: none; } }</style>
    <script type="text/javascript" src="ReportLedger.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <%-- 职员套打：打印报表（标题取hdKDFTitle） --%>
        <input type="hidden" id="hdKDFTitle" runat="server" />
        <div class="noprint"><a href="#" onclick="document.title = document.getElementById('hdKDFTitle').value; window.print(); return false;">打印</a></div>
        <a href="#" onclick="ledgerPageSetup('HrWebUIV92.Report.CustomEmpDetailInfo'); return false;">页面设置</a>
        <table id="ledger" class="ledger"></table>
        <script type="text/javascript">
            <asp:Literal ID="ltscript" runat="server" />
<%= m_javascript %>
            // 表头与各行（<%= m_rows %>行、<%= m_cols %>列，统计方式<%= m_statType %>）
            ledgerDraw('ledger', '<%= m_title %>', <%= m_cols %>);
        </script>
        <%-- 原台账控件的列对齐与小计、合计行着色（VBScript），浏览器不执行 --%>
        <script type="text/vbscript"><%= m_alignSet %>
<%= m_vbscript %></script>
    </form>
</body>
</html>
