<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.EmpRedeployInfo_Select" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计条件</title>
    <script type="text/javascript">
        var rangesCode = '<%= RangesCode %>';
        function el(id) { return document.getElementById(id); }
        // 高级条件：组织单元编码~组织单元名称~开始日期~截止日期~期间类型（0年 1季度 2月）~显示明细~统计级次（0只统计所选单元，200为全部下级）~显示各单元本部人员，
        // 写到条件页的hdAdvance
        function save() {
            el('hdStartDate').value = el('txtStartDate').value;
            el('hdStopDate').value = el('txtStopDate').value;
            el('ddlStatLevel').disabled = !el('rbnSomeUnit').checked;
            el('statLevel').value = el('rbnNoSubUnit').checked ? '0' : el('rbnAllSubUnit').checked ? '200' : el('ddlStatLevel').value;
            var advance = el('unitcode').value + '~' + el('txtCompany').value + '~' + el('hdStartDate').value + '~' + el('hdStopDate').value + '~'
                + el('ddlTimeType').selectedIndex + '~' + el('cbxShowDetail').checked + '~' + el('statLevel').value + '~' + el('ckbAllSubUnitHomeEmp').checked;
            if (parent && parent.document.getElementById('hdAdvance')) parent.document.getElementById('hdAdvance').value = encodeURIComponent(advance);
        }
        window.onload = function () {
            el('txtStartDate').value = el('hdStartDate').value;
            el('txtStopDate').value = el('hdStopDate').value;
            var level = el('statLevel').value;
            el(level == '0' ? 'rbnNoSubUnit' : level == '200' ? 'rbnAllSubUnit' : 'rbnSomeUnit').checked = true;
            save();
            document.forms[0].onchange = save;
            document.forms[0].onclick = save;
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        组织单元：<asp:TextBox ID="txtCompany" runat="server" ReadOnly="true" /><input type="hidden" id="unitcode" runat="server" /><br />
        期间：<input type="text" id="txtStartDate" />至<input type="text" id="txtStopDate" />
        <input type="hidden" id="hdStartDate" runat="server" /><input type="hidden" id="hdStopDate" runat="server" />
        按<asp:DropDownList ID="ddlTimeType" runat="server" />统计 <asp:CheckBox ID="cbxShowDetail" runat="server" /><br />
        统计级次：<input type="radio" id="rbnNoSubUnit" name="level" runat="server" />只统计所选单元
        <input type="radio" id="rbnSomeUnit" name="level" runat="server" />统计到第<asp:DropDownList ID="ddlStatLevel" runat="server" />级
        <input type="radio" id="rbnAllSubUnit" name="level" runat="server" />统计全部下级
        <input type="hidden" id="statLevel" runat="server" /><br />
        <input type="checkbox" id="ckbAllSubUnitHomeEmp" runat="server" />显示各单元本部人员
    </form>
</body>
</html>
