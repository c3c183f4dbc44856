<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.EmpAmountStat_Select" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计范围</title>
    <script type="text/javascript">
        var rangesCode = '<%= RangesCode %>';
        function el(id) { return document.getElementById(id); }
        // 高级条件：组织单元编码|组织单元名称|统计级次（0只统计所选单元，200为全部下级）|是否显示本单元人数（1显示），写到条件页的hdAdvance
        function save() {
            el('ddlStatLevel').disabled = !el('ckbSomeUnit').checked;
            el('statLevel').value = el('ckbNoSubUnit').checked ? '0' : el('ckbAllSubUnit').checked ? '200' : el('ddlStatLevel').value;
            el('hdShowSelfUnit').value = el('ckbShowSelfUnit').checked ? '1' : '0';
            var advance = el('unitcode').value + '|' + el('txtCompany').value + '|' + el('statLevel').value + '|' + el('hdShowSelfUnit').value;
            if (parent && parent.document.getElementById('hdAdvance')) parent.document.getElementById('hdAdvance').value = encodeURIComponent(advance);
        }
        window.onload = function () {
            var level = el('statLevel').value;
            el(level == '0' ? 'ckbNoSubUnit' : level == '200' ? 'ckbAllSubUnit' : 'ckbSomeUnit').checked = true;
            el('ckbShowSelfUnit').checked = el('hdShowSelfUnit').value == '1';
            save();
            document.forms[0].onchange = save;
            document.forms[0].onclick = save;
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        组织单元：<asp:TextBox ID="txtCompany" runat="server" ReadOnly="true" /><input type="hidden" id="unitcode" runat="server" /><br />
        统计级次：<input type="radio" id="ckbNoSubUnit" name="level" runat="server" />只统计所选单元
        <input type="radio" id="ckbSomeUnit" name="level" runat="server" />统计到第<asp:DropDownList ID="ddlStatLevel" runat="server" />级
        <input type="radio" id="ckbAllSubUnit" name="level" runat="server" />统计全部下级
        <input type="hidden" id="statLevel" runat="server" /><br />
        <input type="checkbox" id="ckbShowSelfUnit" runat="server" />显示各单元本身的人数<input type="hidden" id="hdShowSelfUnit" runat="server" />
    </form>
</body>
</html>
