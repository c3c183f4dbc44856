<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Report.PositionSettingForPosition_Advance" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计条件</title>
    <script type="text/javascript" src="ReportLedger.js"></script>
    <script type="text/javascript">
        var rangesCode = '<%= RangesCode %>';
        function el(id) { return document.getElementById(id); }
        // 高级条件：组织单元编码~组织单元名称~任职~兼职~借调调出~借调调入，写到条件查询页的hdAdvance
        function saveCondition() {
            toParent('hdAdvance', el('unitcode').value + '~' + el('txtOrgUnit').value + '~' + el('ckbInPosition').checked + '~'
                + el('ckbPartTime').checked + '~' + el('ckbTempTransOut').checked + '~' + el('ckbTempTransIn').checked);
        }
        window.onload = function () { saveCondition(); document.forms[0].onclick = saveCondition; };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        组织单元：<asp:TextBox ID="txtOrgUnit" runat="server" ReadOnly="true" /><input type="hidden" id="unitcode" runat="server" />
        <a href="#" onclick="pickUnit(rangesCode, 'unitcode', 'txtOrgUnit'); return false;">选择</a><br />
        <asp:CheckBox ID="ckbInPosition" runat="server" Checked="true" />
        <asp:CheckBox ID="ckbPartTime" runat="server" />
        <asp:CheckBox ID="ckbTempTransOut" runat="server" />
        <asp:CheckBox ID="ckbTempTransIn" runat="server" />
    </form>
</body>
</html>
