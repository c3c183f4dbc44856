<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.SchemaOwnerDelete" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>删除拥有者</title>
    <script type="text/javascript">var m_dictReturn = false;</script>
</head>
<body>
    <form id="form1" runat="server">
        确实要删除拥有者：<asp:Literal ID="ltDeleteItemInfo" runat="server" />？
        <kd:KDErpButton ID="imgBtnSure" runat="server" />
        <kd:KDErpButton ID="imgHightLevel" runat="server" OnClientClick="return false;" />
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /> window.returnValue = m_dictReturn; if (m_dictReturn && window.opener && window.opener.f7Picked) window.opener.f7Picked(m_dictReturn);</script>
    </form>
</body>
</html>
