<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Public.F7SchemaTree" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<%@ Register TagPrefix="kde" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>收藏夹</title>
    <script type="text/javascript" src="../Trees/TreePicker.js"></script>
    <script type="text/javascript" src="F7.js"></script>
    <script type="text/javascript">
        // 点选节点：所在页面（F7Schema、F7SchemaManage）有f7SchemaPicked时交给它；否则在F7选择框中打开所点的方案
        document.addEventListener("click", function (e) {
            var target = e.target;
            if (target.tagName != "SPAN" || target.parentNode.tagName != "LI") {
                return;
            }
            var li = target.parentNode;
            if (window.parent != window && window.parent.f7SchemaPicked) {
                window.parent.f7SchemaPicked(li);
                return;
            }
            var parts = (li.getAttribute("nodedata") || "").split("~");
            var host = f7Host();
            if (parts[parts.length - 1] == "Detail" && host) {
                host.f7OpenSchema(li.getAttribute("nodeid"), parts[0]);
            }
        });
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <kd:KDTreeView ID="kdtreeview" runat="server" />
        <kde:KDErpButton ID="imgBtn1" runat="server" OnClientClick="return treePick('kdtreeview');" />
        <kde:KDErpButton ID="imgBtn2" runat="server" OnClientClick="return treeCancel();" />
    </form>
</body>
</html>
