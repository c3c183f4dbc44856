<%@ Page Language="C#" Inherits="HrWebUIV92.TestCenter.TestHRChart" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>人力资源图表测试</title></head>
<body>
    <form id="form1" runat="server">
        <asp:TextBox ID="TextBox1" runat="server" />
        <kd:KDErpButton ID="btnApprove" runat="server" Text="审批" />
    </form>
</body>
</html>
