<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Report.EmployeeSalaryViewCondition" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计条件</title>
    <script type="text/javascript" src="ReportLedger.js"></script>
    <script type="text/javascript">
        var rangesCode = '<%= RangesCode %>';
        function el(id) { return document.getElementById(id); }
        function pad(v) { v = (v || '').replace(/\s/g, ''); return v.length < 2 ? ('0' + v).slice(-2) : v; }
        // 期间：年（4位）、期（2位）、次（2位），没有填年时为0
        function period(y, m, t) { return el(y).value == '' ? '0' : el(y).value + pad(el(m).value) + pad(el(t).value || '1'); }
        // 高级条件：组织单元编码~名称~起始期间~截止期间~统计层级（0不含下级，n到第n级，200含所有下级），写到条件查询页的hdAdvance
        function saveCondition() {
            var level = el('ckbNoSubUnit').checked ? '0' : el('ckbAllSubUnit').checked ? '200' : el('ddlStatLevel').value;
            el('statLevel').value = level;
            toParent('hdAdvance', el('unitcode').value + '~' + el('txtCompany').value + '~' + period('YearFrom', 'MonthFrom', 'TimesFrom')
                + '~' + period('YearTo', 'MonthTo', 'TimesTo') + '~' + level);
        }
        window.onload = function () {
            var level = el('statLevel').value;
            el(level == '0' ? 'ckbNoSubUnit' : level == '200' ? 'ckbAllSubUnit' : 'ckbSomeUnit').checked = true;
            saveCondition(); document.forms[0].onclick = saveCondition; document.forms[0].onchange = saveCondition;
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        组织单元：<asp:TextBox ID="txtCompany" runat="server" ReadOnly="true" /><input type="hidden" id="unitcode" runat="server" />
        <a href="#" onclick="pickUnit(rangesCode, 'unitcode', 'txtCompany'); return false;">选择</a><br />
        期间：<input type="text" id="YearFrom" runat="server" size="4" />年<input type="text" id="MonthFrom" runat="server" size="2" />期<input type="text" id="TimesFrom" runat="server" size="2" />次
        至 <input type="text" id="YearTo" runat="server" size="4" />年<input type="text" id="MonthTo" runat="server" size="2" />期<input type="text" id="TimesTo" runat="server" size="2" />次<br />
        <input type="hidden" id="statLevel" runat="server" />
        <input type="radio" id="ckbNoSubUnit" name="statMode" runat="server" />不含下级
        <input type="radio" id="ckbSomeUnit" name="statMode" runat="server" />统计到第<asp:DropDownList ID="ddlStatLevel" runat="server" />级
        <input type="radio" id="ckbAllSubUnit" name="statMode" runat="server" />含所有下级
    </form>
</body>
</html>
