<%@ Page Language="C#" Inherits="HRWebUI.ErrHandle.ErrorInfoNoBanner" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>页面提示</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="lbErr" runat="server" />
    </form>
</body>
</html>
