<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.DialogInfo" %>
<%@ Register TagPrefix="kde" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title><%= HttpUtility.HtmlEncode(_theTitle) %></title>
    <script type="text/javascript">
        // 提示窗口：显示参数caption（提示）与detail（详细信息，按“高级>>”显示）；确定返回true，取消返回false
        function infoParam(name) {
            var match = new RegExp("[?&]" + name + "=([^&]*)").exec(location.search);
            return match ? decodeURIComponent(match[1].replace(/\+/g, " ")) : "";
        }

        function infoClose(value) {
            window.returnValue = value;
            window.close();
            return false;
        }

        window.onload = function () {
            document.getElementById("caption").textContent = infoParam("caption");
            document.getElementById("detail").textContent = infoParam("detail");
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="caption"></div>
        <pre id="detail" style="display:none"></pre>
        <kde:KDErpButton ID="btnOK" runat="server" OnClientClick="return infoClose(true);" />
        <kde:KDErpButton ID="btnCel" runat="server" OnClientClick="return infoClose(false);" />
        <kde:KDErpButton ID="btnAdv" runat="server" OnClientClick="document.getElementById('detail').style.display = ''; return false;" />
    </form>
</body>
</html>
