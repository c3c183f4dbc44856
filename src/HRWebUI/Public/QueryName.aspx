<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Public.QueryName" %>
<%@ Register TagPrefix="kde" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>查询名称</title>
    <script type="text/javascript">
        // 输入查询（方案）的名称：确定时返回名称（不能为空），取消时返回null
        function queryNameOk() {
            var name = document.getElementById("txtQueryName").value.replace(/^\s+|\s+$/g, "");
            if (name == "") {
                alert("名称不能为空");
                return false;
            }
            window.returnValue = name;
            if (window.opener && window.opener.queryNamed) {
                window.opener.queryNamed(name);
            }
            window.close();
            return false;
        }

        function queryNameCancel() {
            window.returnValue = null;
            window.close();
            return false;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        名称：<input type="text" id="txtQueryName" maxlength="100" />
        <kde:KDErpButton ID="btn_sure_1" runat="server" OnClientClick="return queryNameOk();" />
        <kde:KDErpButton ID="btn_cancel_1" runat="server" OnClientClick="return queryNameCancel();" />
    </form>
</body>
</html>
