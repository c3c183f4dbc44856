<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Report.PositionSettingForPosition_Stat" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计方式</title>
    <script type="text/javascript" src="ReportLedger.js"></script>
    <script type="text/javascript">
        function el(id) { return document.getElementById(id); }
        // 统计层级：不含下级为0，所选层级为1～n，含所有下级为200，写到条件查询页的hdStatMode
        function saveCondition() {
            var level = el('ckbNoSubUnit').checked ? '0' : el('ckbAllSubUnit').checked ? '200' : el('ddlStatLevel').value;
            el('statLevel').value = level;
            toParent('hdStatMode', level);
        }
        window.onload = function () {
            var level = el('statLevel').value;
            el(level == '0' ? 'ckbNoSubUnit' : level == '200' ? 'ckbAllSubUnit' : 'ckbSomeUnit').checked = true;
            saveCondition();
            document.forms[0].onclick = saveCondition;
            el('ddlStatLevel').onchange = saveCondition;
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="statLevel" runat="server" />
        <input type="radio" id="ckbNoSubUnit" name="statMode" runat="server" />不含下级
        <input type="radio" id="ckbSomeUnit" name="statMode" runat="server" />统计到第<asp:DropDownList ID="ddlStatLevel" runat="server" />级
        <input type="radio" id="ckbAllSubUnit" name="statMode" runat="server" />含所有下级
    </form>
</body>
</html>
