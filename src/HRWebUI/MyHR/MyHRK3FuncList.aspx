<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.MyHR.MyHRK3FuncList" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>常用功能</title>
<script type="text/javascript">
    var AInfo = new Array();
    function iconHover() { }
    function iconDefault() { }
</script>
</head>
<body>
    <form id="form1" runat="server">
<% for (int row = 0; row < 6; row++) { %><div><% for (int col = 1; col <= 6; col++) { %><div id="divFunc<%= row * 6 + col %>" style="display:inline-block;width:80px"><table><tr><td></td></tr><tr><td></td></tr></table></div><% } %></div>
<% } %>
        <a href="../Public/Myk3ShortcutList.aspx">安排快捷方式</a>
        <script type="text/javascript"><%= GetIcon() %></script>
    </form>
</body>
</html>
