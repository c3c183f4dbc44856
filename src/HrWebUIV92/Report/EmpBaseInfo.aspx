<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.EmpBaseInfo" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>员工档案</title></head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr>
                <td rowspan="4"><asp:Image ID="Photo" runat="server" Width="90" Height="120" /></td>
                <td>编码：<asp:Label ID="lblCode" runat="server" /></td>
                <td>姓名：<asp:Label ID="txtName" runat="server" /><asp:Label ID="txtStatus" runat="server" /></td>
            </tr>
            <tr><td colspan="2">所属单位：<asp:Label ID="txtUnit" runat="server" /></td></tr>
            <tr>
                <td>职位：<asp:Label ID="txtPosition" runat="server" /></td>
                <td>职务：<asp:Label ID="txtJobName" runat="server" /></td>
            </tr>
            <tr><td colspan="2">直接上级：<asp:Label ID="txtPrincipal" runat="server" /></td></tr>
        </table>
        <div id="tabs">
            <% if (IsHasRightOfEmpBaseInfo) { %><a id="tabBaseInfo" href="EmpBaseInfoTableList.aspx?EmployeeID=<%= Server.UrlEncode(Employee) %>&ProxyID=<%= Server.UrlEncode(ProxyID) %>" target="tabFrame">基本信息</a><% } %>
            <% if (IsHasRightOfEmpWorkInfo) { %><a id="tabPosition" href="EmpPositionHistoryInfo.aspx?EmployeeID=<%= Server.UrlEncode(Employee) %>" target="tabFrame">任职职位</a><% } %>
            <% if (IsHasRightOfCompetency) { %><a id="tabSkill" href="EmployeeSkillList.aspx?emid=<%= Server.UrlEncode(Employee) %>" target="tabFrame">技能</a><% } %>
            <% if (IsHasRightOfTrainHistory) { %><a id="tabTraining" href="EmpTrainingChangingHistory.aspx?EmployeeID=<%= Server.UrlEncode(Employee) %>" target="tabFrame">培训历史</a><% } %>
            <% if (IsHasRightOfEmpContract) { %><a id="tabContract" href="HRpactTermRemind.aspx?EmployeeID=<%= Server.UrlEncode(Employee) %>" target="tabFrame">合同到期</a><% } %>
            <% if (IsHasRightOfWorkHistory) { %><a id="tabWorkHistory" href="EmployeeWorkHistoryInfo.aspx?EmployeeID=<%= Server.UrlEncode(Employee) %>" target="tabFrame">本公司任职历史</a><% } %>
        </div>
        <iframe name="tabFrame" id="tabFrame" width="100%" height="500" frameborder="0"></iframe>
    </form>
    <script type="text/javascript">
        var rangesCode = '<%= RangesCode %>';
        var permissionString = '<%= PermissionString %>';
        // 打开请求参数TabName所指的页签，没有时打开第一个
        var tabs = document.getElementById('tabs').getElementsByTagName('a');
        var tab = document.getElementById('<%= HttpUtility.JavaScriptStringEncode(TabName) %>') || tabs[0];
        if (tab) document.getElementById('tabFrame').src = tab.href;
    </script>
</body>
</html>
