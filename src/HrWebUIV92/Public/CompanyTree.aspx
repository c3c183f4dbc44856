<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.CompanyTree" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<%@ Register TagPrefix="ie" Namespace="Microsoft.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>选择公司</title></head>
<body>
    <form id="form1" runat="server">
        <ie:TreeView ID="treeview" runat="server" />
        <kd:KDErpButton ID="imgBtn1" runat="server" OnClientClick="window.close();return false;" />
        <kd:KDErpButton ID="imgBtn2" runat="server" OnClientClick="window.close();return false;" />
    </form>
</body>
</html>
