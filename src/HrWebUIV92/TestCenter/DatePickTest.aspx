<%@ Page Language="C#" Inherits="HrWebUIV92.TestCenter.DatePickTest" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>日期选择测试</title></head>
<body>
    <form id="form1" runat="server">
        日期：<asp:TextBox ID="TextBox1" runat="server" />
        密码（Base64）：<asp:TextBox ID="txtBase64Pwd" runat="server" />
        <kd:KDErpButton ID="ImageButton1" runat="server" Text="确定" />
    </form>
</body>
</html>
