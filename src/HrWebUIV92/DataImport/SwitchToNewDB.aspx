<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.DataImport.SwitchToNewDB" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>返回当前数据</title>
    <script type="text/javascript">
        function f_confirm() { document.getElementById("wait").style.display = ""; }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div>确定要退出历史数据，返回当前数据吗？<% if (IsFromHistoryMenu) { %>（从历史数据菜单）<% } %></div>
        <div id="wait" style="display:none">正在返回当前数据……</div>
        <kd:KDErpButton ID="imgBtnSure" runat="server" />
        <kd:KDErpButton ID="imgCancel" runat="server" OnClientClick="window.close();return false;" />
        <script type="text/javascript">
            var m_dictReturn = false;
            <asp:Literal ID="ltscript" runat="server" />
            if (m_dictReturn) { (window.opener ? window.opener.top : top).location.href = "../Default.aspx"; }
        </script>
    </form>
</body>
</html>
