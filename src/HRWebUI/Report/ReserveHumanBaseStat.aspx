<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Report.ReserveHumanBaseStat" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计方式</title>
    <script type="text/javascript" src="ReportLedger.js"></script>
    <script type="text/javascript">
        function el(id) { return document.getElementById(id); }
        // 统计方式：认定日期从~到~统计（0不按机构，1按公司，2按部门，3按公司和部门），写到条件查询页的hdStatMode
        function saveCondition() {
            el('hdStartDate').value = el('txtStart').value; el('hdStopDate').value = el('txtStop').value;
            var mode = el('rdNoneUnit').checked ? '0' : el('rdDept').checked ? '2' : el('rdBothUnit').checked ? '3' : '1';
            toParent('hdStatMode', el('hdStartDate').value + '~' + el('hdStopDate').value + '~' + mode);
        }
        window.onload = function () {
            el('txtStart').value = el('hdStartDate').value; el('txtStop').value = el('hdStopDate').value;
            if (!el('rdNoneUnit').checked && !el('rdDept').checked && !el('rdBothUnit').checked) el('rdCompany').checked = true;
            saveCondition(); document.forms[0].onclick = saveCondition; document.forms[0].onchange = saveCondition;
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        认定日期：<input type="hidden" id="hdStartDate" runat="server" /><input type="hidden" id="hdStopDate" runat="server" />
        <input type="text" id="txtStart" />—<input type="text" id="txtStop" /><br />
        <input type="radio" id="rdNoneUnit" name="statMode" runat="server" />不按机构统计
        <input type="radio" id="rdCompany" name="statMode" runat="server" />按公司
        <input type="radio" id="rdDept" name="statMode" runat="server" />按部门
        <input type="radio" id="rdBothUnit" name="statMode" runat="server" />按公司和部门
    </form>
</body>
</html>
