<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.DataImport.DropBackup" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>删除历史数据</title></head>
<body>
    <form id="form1" runat="server">
        <div>确定要删除历史数据：<asp:Literal ID="ltDeleteItemInfo" runat="server" />？</div>
        <kd:KDErpButton ID="imgBtnSure" runat="server" />
        <kd:KDErpButton ID="imgHightLevel" runat="server" OnClientClick="return false;" />
        <script type="text/javascript">
            var m_dictReturn = false;
            <asp:Literal ID="ltscript" runat="server" />
            if (m_dictReturn && window.opener) { window.opener.location.reload(); }
        </script>
    </form>
</body>
</html>
