<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.GroupHRStat" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.HRMS.VALRINORWebControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>集团人力资源统计表</title>
    <style type="text/css">table.hrprint td, table.hrprint th { padding: 2px 6px; white-space: pre; }</style>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <kd:HRPrint ID="myLedger" runat="server" />
        <script type="text/javascript"><asp:Literal ID="ltblob" runat="server" /></script>
    </form>
</body>
</html>
