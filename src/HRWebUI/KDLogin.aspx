<%@ Page Language="C#" Inherits="HRWebUI.KDLogin" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>人力资源系统 - 公司登录</title>
</head>
<body>
    <form id="form1" runat="server">
        <div class="logo <%= GetLogo() %>" data-images="<%= GetImageURL() %>"></div>
        <div class="errinfo"><asp:Literal ID="errInfo" runat="server" /></div>
        <table>
            <tr><td>公司编号</td><td><asp:TextBox ID="txtCompany" runat="server" /></td></tr>
            <tr><td>公司密码</td><td><asp:TextBox ID="txtPass" runat="server" TextMode="Password" /></td></tr>
        </table>
        <asp:LinkButton ID="lbSure" runat="server">确定</asp:LinkButton>
        <asp:LinkButton ID="lbRefresh" runat="server" Visible="false" />
        <input type="hidden" id="hdLanguageType" runat="server" value="zh-CHS" />
        <script type="text/javascript">
            <asp:Literal ID="ltscript" runat="server" />
        </script>
    </form>
</body>
</html>
