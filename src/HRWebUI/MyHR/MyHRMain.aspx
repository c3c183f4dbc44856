<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.MyHR.MyHRMain" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>我的HR</title>
<script type="text/javascript">
    var emid = '<%= _EMID %>';
    var openType = '<%= _OpenType %>';
    var permissionRange = '<%= _permissionRange %>';
    // 按关键字查询：职员按姓名字段，组织单元按组织单元名称字段（HRMS_Fields）
    var searchIds = { employee: 'CB25FACB-5849-47AB-8142-CDD91F1FA3A3', orgunit: 'CBA47B2B-CAC6-45D3-BD10-EB5BC7850B3C' };
    function f_Search(type) {
        window.open('MyHRSearchList.aspx?type=' + type + '&nodetype=search&id=' + searchIds[type] + '&nodecode='
            + encodeURIComponent(document.getElementById('txtKey').value) + '&CustomRootItemData=' + permissionRange + '&InParam=');
    }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Literal ID="ltscript" runat="server" />
        <input type="text" id="txtKey" />
        <a href="javascript:f_Search('employee')">职员查询</a> <a href="javascript:f_Search('orgunit')">组织查询</a>
        <a href="MyHREmpDetailList.aspx?EmployeeID=<%= _EMID %>">我的下属</a>
        <iframe name="frmTeam" src="MyTeam.aspx" width="100%" height="300"></iframe>
        <iframe name="frmStatistic" src="MyHRStatisticList.aspx" width="100%" height="300"></iframe>
        <iframe name="frmFunction" src="MyHRK3FuncList.aspx" width="100%" height="200"></iframe>
    </form>
</body>
</html>
