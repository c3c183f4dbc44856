<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.EmployeeAssistant" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>员工自助服务</title>
<script type="text/javascript">
function openForm(query) { window.location.href = 'WorkflowForm.aspx?' + query; }
function selectProcessFromService(serviceId) { openForm('ServiceID=' + serviceId); }
function f_tranferTo(serviceId) { openForm('ServiceID=' + serviceId); }
function f_selectProcessService(serviceId) { window.location.href = '../WorkflowExcute/ProcessInstanceUserSelfWellcome.aspx?ServiceID=' + serviceId; }
function f_startSalary(type) { openForm('ServiceID=' + (type == '1' ? 'BE2C4910-6C78-4094-9C2A-4EC4B502E755' : '289F8476-BE8A-4EB3-8D84-6C1EE86E2516')); }
function f_positionDeputySelf() { }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <h3>员工自助</h3>
        <asp:Table ID="DefaultTable" runat="server" />
        <h3>考勤流程</h3>
        <asp:Table ID="tbAtsFlowCel" runat="server" />
        <h3>自定义业务</h3>
        <asp:Repeater ID="customService" runat="server">
            <ItemTemplate>
                <div><%# ShowIndex(Container.DataItem) %> <%# Eval("Name") %>
                    <a href='javascript:selectProcessFromService("<%# Eval("ID") %>")'>申请</a></div>
            </ItemTemplate>
        </asp:Repeater>
        <div id="HrPlanManage" runat="server">
            <span id="RequirementApplicationImage" runat="server">人力需求申请</span>
            <span id="RequirementTempDeptImage" runat="server">临时部门需求</span>
        </div>
        <div id="DepartmentConfirmText" runat="server">
            <span id="DepartmentConfirmImage" runat="server">部门确认</span>
            <span id="CheckSearchImage" runat="server">查询</span>
            <img id="IMG1" runat="server" src="../images/tbtn_flowchart.gif" alt="" />
        </div>
    </form>
</body>
</html>
