<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.WebReport_Delete" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>删除报表</title>
    <script type="text/javascript">var m_dictReturn = false;</script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Literal ID="ltDeleteItemInfo" runat="server" /><br />
        <asp:Label ID="lbShowText" runat="server" />
        <asp:Literal ID="ltShowMessage" runat="server" />
        <kd:KDErpButton ID="btnSave" runat="server" />
        <kd:KDErpButton ID="imgHightLevel" runat="server" OnClientClick="return false;" />
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
