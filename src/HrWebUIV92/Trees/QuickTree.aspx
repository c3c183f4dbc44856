<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Trees.QuickTree" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<%@ Register TagPrefix="kde" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>组织结构</title>
    <script type="text/javascript" src="TreePicker.js"></script>
    <script type="text/javascript">
        // 换组织架构：带上所选的架构重新打开本页
        function drdFrameworkList_onchange() {
            var id = document.getElementById("drdFrameworkList").value;
            var params = location.search.substring(1).split("&").filter(function (p) {
                return p && !/^(FrameworkId|AllowSelectFramework)=/i.test(p);
            });
            params.push("FrameworkId=" + id, "AllowSelectFramework=true");
            location.search = "?" + params.join("&");
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:DropDownList ID="drdFrameworkList" runat="server" />
        <input type="hidden" id="hdParam" name="hdParam" />
        <kd:KDTreeView ID="kdtreeview" runat="server" />
        <kde:KDErpButton ID="imgsure" runat="server" OnClientClick="return treePick('kdtreeview');" />
        <kde:KDErpButton ID="cancel" runat="server" OnClientClick="return treeCancel();" />
    </form>
</body>
</html>
