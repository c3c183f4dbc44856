<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.ProcessOwnerInfo" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>流程使用者</title></head>
<body>
    <form id="form1" runat="server">
        <p>流程的使用者：<asp:Label ID="lblProcessInfo" runat="server" /></p>
        <kd:KDErpButton ID="btnClose" runat="server" OnClientClick="window.close();return false;" />
    </form>
    <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
</body>
</html>
