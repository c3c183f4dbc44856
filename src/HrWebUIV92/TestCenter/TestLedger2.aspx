<%@ Page Language="C#" Inherits="HrWebUIV92.TestCenter.TestLedger2" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>台账测试</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Literal ID="ltscript" runat="server" />
    </form>
</body>
</html>
