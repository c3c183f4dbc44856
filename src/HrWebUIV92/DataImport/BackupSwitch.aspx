<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.DataImport.BackupSwitch" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>切换到历史数据</title></head>
<body>
    <form id="form1" runat="server">
        <div>确定要切换到历史数据“<%= Server.HtmlEncode(m_name ?? "") %>”吗？</div>
        <div id="status" data-status="<%= Status %>"></div>
        <kd:KDErpButton ID="imgBtnSure" runat="server" />
        <kd:KDErpButton ID="imgCancel" runat="server" OnClientClick="window.close();return false;" />
        <script type="text/javascript">
            var m_dictReturn = false;
            <asp:Literal ID="ltscript" runat="server" />
            if (m_dictReturn) { (window.opener ? window.opener.top : top).location.href = "../History_Default.aspx"; }
        </script>
    </form>
</body>
</html>
