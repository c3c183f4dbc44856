<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.EmpStatusChangeInfo_Default" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<%@ Register TagPrefix="hr" Namespace="Kingdee.ERP.HRMS.VALRINORWebControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>员工状态变动分布表</title></head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <a href="../Public/ReportFilter.aspx?IsReport=true&Type=EmpStatusChangeInfo&path=../Report/EmpStatusChangeInfo_Default.aspx">返回条件</a>
        <input type="button" value="打印" onclick="window.print()" />
        <hr:HRPrint ID="myLedger" runat="server" />
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
