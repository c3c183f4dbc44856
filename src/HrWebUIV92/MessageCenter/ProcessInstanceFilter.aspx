<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.ProcessInstanceFilter" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>相关单据筛选</title>
<script type="text/javascript">
function f_copy(box, hidden) { document.getElementById(hidden).value = box.value; }
window.onunload = function () { if (window.m_dictReturn && window.opener && window.opener.f_filterReturned) window.opener.f_filterReturned(window.m_dictReturn); };
</script>
</head>
<body>
    <form id="form1" runat="server">
        业务类别
        <asp:DropDownList ID="ddlServcieType" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ddlServcieType" />
        <br />审批结果
        <asp:DropDownList ID="ddlResult" runat="server" />
        <br />对象
        <select id="ddlObjectType" runat="server">
            <option value="position">职位</option>
            <option value="unit">组织单元</option>
            <option value="employee">申请人</option>
        </select>
        <input type="text" id="txtObjectID" onchange="f_copy(this, 'hdObjectID')" />
        <input type="hidden" id="hdObjectID" runat="server" />
        <br />申请日期 从 <input type="text" id="txtDate" onchange="f_copy(this, 'hdDate')" />
        <input type="hidden" id="hdDate" runat="server" />
        到 <input type="text" id="txtDate1" onchange="f_copy(this, 'hdDate1')" />
        <input type="hidden" id="hdDate1" runat="server" />
        <br />
        <kd:KDErpButton ID="imgBtnSure" runat="server" />
        <kd:KDErpButton ID="imgBtnCancel" runat="server" OnClientClick="window.close(); return false;" />
    </form>
    <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
</body>
</html>
