<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Attendance.AttendanceDetailReport" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.HRMS.VALRINORWebControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>考勤记录管理列表</title>
    <style type="text/css">table.hrprint td, table.hrprint th { padding: 2px 6px; white-space: pre; } @media print { .noprint { display: none; } }</style>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <div class="noprint"><asp:LinkButton ID="lbRefresh" runat="server">刷新</asp:LinkButton>
            <a href="#" onclick="window.print(); return false;">打印</a></div>
        <kd:HRPrint ID="myLedger" runat="server" />
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
