<%@ Page Language="C#" Inherits="HRWebUI.ErrHandle.Error" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>错误</title></head>
<body>
    <p>错误信息：<asp:Literal ID="ltErrorInfo" runat="server" /></p>
    <p>错误来源：<asp:Literal ID="ltErrorSource" runat="server" /></p>
</body>
</html>
