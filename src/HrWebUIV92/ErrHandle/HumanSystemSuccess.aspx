<%@ Page Language="C#" Inherits="HrWebUIV92.ErrHandle.HumanSystemSuccess" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>操作成功</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="normalMsg" runat="server" />
        <kd:KDErpButton ID="imgBtnClose" runat="server" OnClientClick="window.close();return false;" />
    </form>
</body>
</html>
