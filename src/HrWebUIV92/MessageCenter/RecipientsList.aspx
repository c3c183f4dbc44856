<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.RecipientsList" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>选择收件人</title></head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr>
                <td>用户<br /><asp:ListBox ID="lbxUserList" runat="server" Rows="12" /></td>
                <td><asp:ImageButton ID="ImageAdd" runat="server" AlternateText="添加" /><br />
                    <asp:ImageButton ID="ImageDelete" runat="server" AlternateText="移除" /></td>
                <td>收件人<br /><asp:ListBox ID="lbxRecipientList" runat="server" Rows="12" /></td>
            </tr>
        </table>
        <asp:ImageButton ID="imgBtnSure" runat="server" AlternateText="确定" />
    </form>
</body>
</html>
