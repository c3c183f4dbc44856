<%@ Page Language="C#" Inherits="HrWebUIV92.TestCenter.TabScriptTest" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>页签脚本测试</title>
    <script type="text/javascript">
        function showTab(n) {
            for (var i = 1; i <= 2; i++) { document.getElementById("tab" + i).style.display = i == n ? "" : "none"; }
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <a href="javascript:showTab(1)">页签一</a> <a href="javascript:showTab(2)">页签二</a>
        <div id="tab1">页签一的内容</div>
        <div id="tab2" style="display:none">页签二的内容</div>
    </form>
</body>
</html>
