<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.GroupHRStatAdv" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计条件</title>
    <script type="text/javascript" src="ReportLedger.js"></script>
    <script type="text/javascript">
        var rangesCode = '<%= RangesCode %>';
        function el(id) { return document.getElementById(id); }
        // 高级条件：组织单元编码~名称~开始年~开始月~结束年~结束月~统计层级（0不含下级，n到第n级，200含所有下级），写到条件查询页的hdAdvance
        function saveCondition() {
            var level = el('ckbNoSubUnit').checked ? '0' : el('ckbAllSubUnit').checked ? '200' : el('ddlStatLevel').value;
            el('statLevel').value = level;
            toParent('hdAdvance', el('unitcode').value + '~' + el('txtCompany').value + '~' + el('dllFromYear').value + '~' + el('ddlFromMonth').value
                + '~' + el('dllToYear').value + '~' + el('ddlToMonth').value + '~' + level);
        }
        window.onload = function () {
            var level = el('statLevel').value;
            el(level == '0' ? 'ckbNoSubUnit' : level == '200' ? 'ckbAllSubUnit' : 'ckbSomeUnit').checked = true;
            saveCondition();
            document.forms[0].onclick = saveCondition;
            document.forms[0].onchange = saveCondition;
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        组织单元：<asp:TextBox ID="txtCompany" runat="server" ReadOnly="true" /><input type="hidden" id="unitcode" runat="server" />
        <a href="#" onclick="pickUnit(rangesCode, 'unitcode', 'txtCompany'); return false;">选择</a><br />
        统计期间：<asp:DropDownList ID="dllFromYear" runat="server" />年<asp:DropDownList ID="ddlFromMonth" runat="server" />月 至
        <asp:DropDownList ID="dllToYear" runat="server" />年<asp:DropDownList ID="ddlToMonth" runat="server" />月<br />
        <input type="hidden" id="statLevel" runat="server" />
        <input type="radio" id="ckbNoSubUnit" name="statMode" runat="server" />不含下级
        <input type="radio" id="ckbSomeUnit" name="statMode" runat="server" />统计到第<asp:DropDownList ID="ddlStatLevel" runat="server" />级
        <input type="radio" id="ckbAllSubUnit" name="statMode" runat="server" />含所有下级
    </form>
</body>
</html>
