<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.EmpChangeStatisticStat" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计方式</title>
    <script type="text/javascript">
        // 统计方式：是否在晋升、调动中分别显示（true/false），写到条件页的hdStatMode
        function save() {
            if (parent && parent.document.getElementById('hdStatMode')) parent.document.getElementById('hdStatMode').value = document.getElementById('ckbStatPromoting').checked ? 'true' : 'false';
        }
        window.onload = function () { save(); document.forms[0].onclick = save; };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:CheckBox ID="ckbStatPromoting" runat="server" />
    </form>
</body>
</html>
