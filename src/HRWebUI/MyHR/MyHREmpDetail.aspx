<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.MyHR.MyHREmpDetail" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>职员信息</title></head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td rowspan="6"><asp:Image ID="Photo" runat="server" /></td>
                <td>职员代码</td><td><asp:Label ID="lblCode" runat="server" /></td></tr>
            <tr><td>姓名</td><td><asp:Label ID="txtName" runat="server" /><asp:Label ID="txtStatus" runat="server" /></td></tr>
            <tr><td>组织单元</td><td><asp:Label ID="txtUnit" runat="server" /></td></tr>
            <tr><td>职位</td><td><asp:Label ID="txtPosition" runat="server" /></td></tr>
            <tr><td>职务</td><td><asp:Label ID="txtJobName" runat="server" /></td></tr>
            <tr><td>上级</td><td><asp:Label ID="txtPrincipal" runat="server" /></td></tr>
        </table>
    </form>
</body>
</html>
