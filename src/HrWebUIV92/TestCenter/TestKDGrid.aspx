<%@ Page Language="C#" Inherits="HrWebUIV92.TestCenter.TestKDGrid" %>
<%@ Register TagPrefix="kdg" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>表格测试</title></head>
<body>
    <form id="form1" runat="server">
        <asp:CheckBox ID="ckShowSearchKeyword" runat="server" Text="显示关键字" AutoPostBack="true" />
        <asp:CheckBox ID="ckShowMaxReturn" runat="server" Text="显示最大返回数" AutoPostBack="true" />
        <asp:CheckBox ID="ckShowKDGridFooter" runat="server" Text="显示表尾" AutoPostBack="true" />
        <asp:TextBox ID="txtContent" runat="server" />
        <kdg:KDGrid ID="KDGrid1" runat="server">
            <Columns>
                <asp:BoundColumn DataField="Code" HeaderText="编码" />
                <asp:BoundColumn DataField="Name" HeaderText="姓名" />
                <asp:BoundColumn DataField="EMail" HeaderText="电子邮件" />
            </Columns>
        </kdg:KDGrid>
    </form>
</body>
</html>
