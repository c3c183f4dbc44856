<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.AttendandDetail_Statistic" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计方式</title>
    <script type="text/javascript" src="ReportLedger.js"></script>
    <script type="text/javascript">
        // 统计方式：0按公司 1按部门 2按员工 3按考勤类别（总计） 4不统计，写到条件查询页的hdStatMode
        function saveCondition() {
            var modes = document.getElementsByName('statMode');
            for (var i = 0; i < modes.length; i++) if (modes[i].checked) toParent('hdStatMode', modes[i].value);
        }
        window.onload = function () { saveCondition(); document.forms[0].onclick = saveCondition; };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:RadioButtonList ID="statMode" runat="server" />
    </form>
</body>
</html>
