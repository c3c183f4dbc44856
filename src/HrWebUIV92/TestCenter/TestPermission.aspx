<%@ Page Language="C#" Inherits="HrWebUIV92.TestCenter.TestPermission" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>权限测试</title></head>
<body>
    <form id="form1" runat="server">
        用户：<asp:TextBox ID="TextBox1" runat="server" />
        权限名称：<asp:TextBox ID="TextBox2" runat="server" />
        <asp:Button ID="Button1" runat="server" Text="查看数据范围" />
        <asp:DataGrid ID="DataGrid1" runat="server" />
    </form>
</body>
</html>
