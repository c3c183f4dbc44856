<%@ Page Language="C#" Inherits="HrWebUIV92.banner" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>banner</title></head>
<body>
    <form id="form1" runat="server">
        <div class="banner" style="background-image:url(<%= _ImagePath %>/banner.gif)">
            <span class="user"><asp:Literal ID="ltusername" runat="server" /></span>
            <span class="position"><asp:Literal ID="ltposition" runat="server" /></span>
            <span class="company" title="<%= Server.HtmlEncode(_fullComName ?? "") %>"><asp:Literal ID="ltcompanyname" runat="server" /></span>
            <a href="Download/<%= _downloadPath %>/">下载</a>
            <a href="Logoff.aspx" target="_top">注销</a>
            <a href="Logoff.aspx?End=True" target="_top">退出</a>
        </div>
        <input type="hidden" id="hasNewMessage" runat="server" />
    </form>
</body>
</html>
