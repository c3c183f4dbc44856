<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.EmpStatusChangeInfo_StatSet" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计方式</title>
    <script type="text/javascript">
        function el(id) { return document.getElementById(id); }
        // 统计方式：分布（0不分 1公司 2部门 3公司与部门）~统计级次（200为全部下级）~显示已停用的单元~统计调动中的职级，写到条件页的hdStatMode
        function save() {
            var ids = ['rdNone', 'rdCompany', 'rdDept', 'rdBoth'], distribution = 1;
            for (var i = 0; i < ids.length; i++) if (el(ids[i]).checked) distribution = i;
            el(ids[distribution]).checked = true;
            el('ddlStatLevel').disabled = !el('ckbSomeUnit').checked;
            el('statLevel').value = el('ckbNoSubUnit').checked ? '0' : el('ckbAllSubUnit').checked ? '200' : el('ddlStatLevel').value;
            var statMode = distribution + '~' + el('statLevel').value + '~' + (el('ckbShowDeleteUnit').checked ? '1' : '0') + '~' + (el('ckbStatRedeployJobLevel').checked ? '1' : '0');
            if (parent && parent.document.getElementById('hdStatMode')) parent.document.getElementById('hdStatMode').value = encodeURIComponent(statMode);
        }
        window.onload = function () {
            var level = el('statLevel').value;
            el(level == '0' ? 'ckbNoSubUnit' : level == '200' ? 'ckbAllSubUnit' : 'ckbSomeUnit').checked = true;
            save();
            document.forms[0].onchange = save;
            document.forms[0].onclick = save;
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        分布：<input type="radio" id="rdNone" name="distribution" runat="server" />不分
        <input type="radio" id="rdCompany" name="distribution" runat="server" />按公司
        <input type="radio" id="rdDept" name="distribution" runat="server" />按部门
        <input type="radio" id="rdBoth" name="distribution" runat="server" />按公司与部门<br />
        统计级次：<input type="radio" id="ckbNoSubUnit" name="level" runat="server" />只统计所选单元
        <input type="radio" id="ckbSomeUnit" name="level" runat="server" />统计到第<asp:DropDownList ID="ddlStatLevel" runat="server" />级
        <input type="radio" id="ckbAllSubUnit" name="level" runat="server" />统计全部下级
        <input type="hidden" id="statLevel" runat="server" /><br />
        <input type="checkbox" id="ckbShowDeleteUnit" runat="server" />显示已停用的单元
        <input type="checkbox" id="ckbStatRedeployJobLevel" runat="server" />统计岗位调动中的岗位级别
    </form>
</body>
</html>
