<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计方式</title>
    <script type="text/javascript" src="ReportLedger.js"></script>
    <script type="text/javascript">
        // 职员明细表的统计方式：0不统计，1按公司小计，2按部门小计，3按公司和部门小计，写到条件查询页的hdStatMode
        function saveCondition() {
            var modes = document.getElementsByName('statMode');
            for (var i = 0; i < modes.length; i++) if (modes[i].checked) toParent('hdStatMode', modes[i].value);
        }
        window.onload = function () { saveCondition(); document.forms[0].onclick = saveCondition; };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <input type="radio" name="statMode" value="0" checked="checked" />不统计
        <input type="radio" name="statMode" value="1" />按公司小计
        <input type="radio" name="statMode" value="2" />按部门小计
        <input type="radio" name="statMode" value="3" />按公司和部门小计
    </form>
</body>
</html>
