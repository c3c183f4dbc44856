<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.MyK3ShortcutSelIcon" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>选择图标</title>
<script type="text/javascript">
    function f_Sure() {
        var icons = document.getElementsByName('rdoIcon');
        for (var i = 0; i < icons.length; i++) {
            if (icons[i].checked) {
                window.returnValue = icons[i].value;
                if (window.opener && window.opener.document.getElementById('txtIcon')) {
                    window.opener.document.getElementById('txtIcon').value = icons[i].value;
                }
            }
        }
        window.close();
        return false;
    }
</script>
</head>
<body>
    <form id="form1" runat="server">
<% foreach (System.Data.DataRow row in m_dataTable.Rows) { %>
        <label><input type="radio" name="rdoIcon" value="<%= Server.HtmlEncode(row["Name"].ToString()) %>" /><img src="../images/<%= Server.HtmlEncode(row["Name"].ToString()) %>" alt="<%= Server.HtmlEncode(row["Name"].ToString()) %>" /></label>
<% } %>
        <kd:KDErpButton ID="imgBtnSure" runat="server" OnClientClick="return f_Sure();" />
        <kd:KDErpButton ID="imgBtnCancel" runat="server" OnClientClick="window.close(); return false;" />
    </form>
</body>
</html>
