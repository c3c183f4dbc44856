<%@ Page Language="C#" Inherits="HrWebUIV92.TestCenter._2002_5_16.TestFlatTextBox" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>平面文本框测试</title></head>
<body>
    <form id="form1" runat="server">
        <asp:TextBox ID="TextBox1" runat="server" BorderStyle="Solid" BorderWidth="1px" />
    </form>
</body>
</html>
