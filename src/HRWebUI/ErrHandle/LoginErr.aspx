<%@ Page Language="C#" Inherits="HRWebUI.ErrHandle.LoginErr" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>登录错误</title></head>
<body>
    <p><asp:Literal ID="Literal1" runat="server" /><%= GetResource("40003") %><%= GetResource("40004") %>，<%= GetResource("40000") %><a href="../Login.aspx"><%= GetResource("40001") %></a><%= GetResource("40002") %>。</p>
    <p><asp:Literal ID="ltErrInfo" runat="server" /></p>
</body>
</html>
