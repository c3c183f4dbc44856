<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.MessageItemDelete" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>删除消息</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="lbShowText" runat="server" />
        <p><asp:Literal ID="ltDeleteItemInfo" runat="server" /></p>
        <kd:KDErpButton ID="imgHightLevel" runat="server" />
        <kd:KDErpButton ID="btnSave" runat="server" />
        <input type="button" value="取消" onclick="window.close();" />
        <script type="text/javascript">var m_dictReturn = false; <asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
