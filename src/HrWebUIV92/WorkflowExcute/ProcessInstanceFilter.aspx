<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.WorkflowExcute.ProcessInstanceFilter" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>审批记录筛选</title>
<script type="text/javascript">
function f_copy(box, hidden) { document.getElementById(hidden).value = box.value; }
window.onunload = function () { if (window.m_dictReturn && window.opener && window.opener.f_filterReturned) window.opener.f_filterReturned(window.m_dictReturn); };
</script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="lab1" runat="server" Text="业务类别" />
        <asp:DropDownList ID="ddlServcieType" runat="server">
            <asp:ListItem Value="">人事流程</asp:ListItem>
            <asp:ListItem Value="f0be0253-9325-49bd-810f-7d81a5fafd55">--员工请假审批</asp:ListItem>
            <asp:ListItem Value="0fd0d226-6c6c-47df-83e0-cc138203c18b">--新员工转正审批</asp:ListItem>
            <asp:ListItem Value="859816b9-5cb7-4b6d-9d06-63e61af0f06d">--员工离职审批</asp:ListItem>
            <asp:ListItem Value="E868EBFA-3527-46DD-90E3-1B19B05F4BEA">--员工销假审批</asp:ListItem>
            <asp:ListItem Value="E0C8A753-D8E6-4224-AF80-9751D09A2120">--辞退员工审批</asp:ListItem>
            <asp:ListItem Value="01BE7EE3-81FA-4542-BB1C-82C2477F428C">--员工离退休审批</asp:ListItem>
            <asp:ListItem Value="B313C077-9F2E-4229-A385-88F26E8A8383">--人事异动审批</asp:ListItem>
            <asp:ListItem Value="">培训流程</asp:ListItem>
            <asp:ListItem Value="CC23E83E-4E41-42B1-82BA-4C113949D92E">--培训规划</asp:ListItem>
            <asp:ListItem Value="1C879F98-047A-4F52-9169-A2735DDE5EE6">--培训计划</asp:ListItem>
            <asp:ListItem Value="060A37FE-E993-49AB-A382-DFCAFF8EAD86">--个人外出培训</asp:ListItem>
            <asp:ListItem Value="">招聘流程</asp:ListItem>
            <asp:ListItem Value="2260C7D0-9A6B-4905-A277-31DCAC29E4E1">--临时用工</asp:ListItem>
            <asp:ListItem Value="B8EB5BF4-6EA4-4D4C-885D-A0291BDDBB48">--人力规划</asp:ListItem>
            <asp:ListItem Value="063CC463-F5B4-4865-ADD7-963206A57EE8">--招聘计划</asp:ListItem>
        </asp:DropDownList>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ddlServcieType" />
        <br />审批结果
        <asp:DropDownList ID="ddlResult" runat="server">
            <asp:ListItem Value="全部">全部</asp:ListItem>
            <asp:ListItem Value="同意">同意</asp:ListItem>
            <asp:ListItem Value="不同意">不同意</asp:ListItem>
            <asp:ListItem Value="审批中">审批中</asp:ListItem>
        </asp:DropDownList>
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
