<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.MyK3ShortcutUpdate" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>修改快捷方式</title>
<script type="text/javascript">
    var m_dictReturn;
    function f_Sure() {
        var query = new URLSearchParams(window.location.search);
        document.getElementById('hdItemId').value = query.get('ItemID') || '';
        document.getElementById('hdFIcon').value = document.getElementById('txtIcon').value || query.get('Icon') || '';
        document.getElementById('hdFNameValue').value = encodeURIComponent(document.getElementById('txtName').value);
        document.getElementById('hdFCode').value = document.getElementById('txtCode').value;
        document.getElementById('hdUrl').value = encodeURIComponent(document.getElementById('txtUrl').value);
        __doPostBack('lbUpdate', '');
        return false;
    }
</script>
</head>
<body>
    <form id="form1" runat="server">
        名称 <input type="text" id="txtName" value="<%= Server.HtmlEncode(m_name) %>" />
        代码 <input type="text" id="txtCode" value="<%= Server.HtmlEncode(m_code) %>" />
        URL <input type="text" id="txtUrl" value="<%= Server.HtmlEncode(m_url) %>" />
        图标 <input type="text" id="txtIcon" />
        <input type="hidden" id="hdItemId" runat="server" />
        <input type="hidden" id="hdFNameValue" runat="server" />
        <input type="hidden" id="hdFCode" runat="server" />
        <input type="hidden" id="hdFIcon" runat="server" />
        <input type="hidden" id="hdUrl" runat="server" />
        <asp:LinkButton ID="lbUpdate" runat="server" />
        <kd:KDErpButton ID="imgBtnSure" runat="server" OnClientClick="return f_Sure();" />
        <kd:KDErpButton ID="imgBtnCancel" runat="server" OnClientClick="window.close(); return false;" />
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
