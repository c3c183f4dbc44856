<%@ Page Language="C#" Inherits="HrWebUIV92.TestCenter.ToolbarTest" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>工具栏测试</title></head>
<body>
    <form id="form1" runat="server">
        <kd:KDErpButton ID="imgbtnSave" runat="server" Text="保存" />
        <asp:TextBox ID="txtValue" runat="server" />
        <asp:RequiredFieldValidator ID="textRequireValidator" runat="server" ControlToValidate="txtValue" ErrorMessage="请输入值" EnableClientScript="false" />
    </form>
</body>
</html>
