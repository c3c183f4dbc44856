<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.CustomEmpDetailStatSet" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计方式</title>
    <script type="text/javascript" src="ReportLedger.js"></script>
    <script type="text/javascript">
        function el(id) { return document.getElementById(id); }
        // 统计方式：0不统计，1按公司，2按部门，3按公司和部门，写到条件查询页的hdStatMode
        function saveCondition() {
            toParent('hdStatMode', el('rdNone').checked ? '0' : el('rdDept').checked ? '2' : el('rdBoth').checked ? '3' : '1');
        }
        window.onload = function () {
            if (!el('rdNone').checked && !el('rdDept').checked && !el('rdBoth').checked) el('rdCompany').checked = true;
            saveCondition(); document.forms[0].onclick = saveCondition;
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <input type="radio" id="rdNone" name="statMode" runat="server" />不统计
        <input type="radio" id="rdCompany" name="statMode" runat="server" />按公司
        <input type="radio" id="rdDept" name="statMode" runat="server" />按部门
        <input type="radio" id="rdBoth" name="statMode" runat="server" />按公司和部门
    </form>
</body>
</html>
