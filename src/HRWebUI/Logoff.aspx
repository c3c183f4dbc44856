<%@ Page Language="C#" Inherits="HRWebUI.Logoff" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>注销</title></head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="hdPath" runat="server" value="Login.aspx" />
    </form>
    <script type="text/javascript">top.location.href = "<%= rtnPath %>";</script>
</body>
</html>
