<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计方式</title>
    <script type="text/javascript" src="ReportLedger.js"></script>
    <script type="text/javascript">
        function el(id) { return document.getElementById(id); }
        // 职员薪资查看报表的统计方式：按部门小计（true/false）~小计行显示人数（true/false），写到条件查询页的hdStatMode
        function saveCondition() { toParent('hdStatMode', el('ckbStat').checked + '~' + el('ckbEmpCount').checked); }
        window.onload = function () { saveCondition(); document.forms[0].onclick = saveCondition; };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <input type="checkbox" id="ckbStat" />按公司、部门小计
        <input type="checkbox" id="ckbEmpCount" checked="checked" />小计行显示人数
    </form>
</body>
</html>
