<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.SchemaMove" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>方案转移</title>
    <script type="text/javascript" src="ReportLedger.js"></script>
    <script type="text/javascript">var pageReturnValue = false, schemaId = '<%= schemaId %>', ownerId = '<%= ownerId %>';</script>
</head>
<body>
    <form id="form1" runat="server">
        新的维护者：<asp:TextBox ID="txtEmployeeName" runat="server" />
        <a href="#" onclick="pickItem('../Public/F7Select.aspx?SelectType=employee', 'hdEmployeeId', 'txtEmployeeName'); return false;">选择</a>
        <input type="hidden" id="hdEmployeeId" runat="server" />
        <asp:RequiredFieldValidator ID="rfvEmployee" runat="server" ControlToValidate="txtEmployeeName" EnableClientScript="false" Display="Dynamic" />
        <kd:KDErpButton ID="imgBtnSure" runat="server" />
        <kd:KDErpButton ID="btn_cancel_1" runat="server" OnClientClick="window.close();return false;" />
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /> window.returnValue = pageReturnValue; if (pageReturnValue && window.opener && window.opener.f7Picked) window.opener.f7Picked(pageReturnValue);</script>
    </form>
</body>
</html>
