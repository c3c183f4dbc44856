<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.ServiceExpireAlert" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>提示</title></head>
<body>
    <form id="form1" runat="server">
        <kd:KDErpButton ID="btnOK" runat="server" OnClientClick="window.close();return false;" />
    </form>
</body>
</html>
