<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.WorkflowExcute.DeleteProcessInstance" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>删除流程实例</title></head>
<body>
    <form id="form1" runat="server">
        <p><asp:Label ID="lbShowText" runat="server" /></p>
        <p><asp:Literal ID="ltDeleteItemInfo" runat="server" /></p>
        <kd:KDErpButton ID="btnSave" runat="server" />
        <kd:KDErpButton ID="imgHightLevel" runat="server" OnClientClick="return false;" />
    </form>
    <script type="text/javascript">var m_dictReturn = false; <asp:Literal ID="ltscript" runat="server" /></script>
</body>
</html>
