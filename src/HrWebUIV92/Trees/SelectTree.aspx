<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Trees.SelectTree" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<%@ Register TagPrefix="kde" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>导入组织</title>
    <script type="text/javascript" src="TreePicker.js"></script>
    <script type="text/javascript">
        function f_OnTreeViewCheck(tree) {
            return true;
        }
        // 换组织架构：带上所选的架构重新打开本页
        function drdFrameworkList_onchange() {
            var id = document.getElementById("drdFrameworkList").value;
            var params = location.search.substring(1).split("&").filter(function (p) {
                return p && !/^(FrameworkId|AllowSelectFramework)=/i.test(p);
            });
            params.push("FrameworkId=" + id, "AllowSelectFramework=true");
            location.search = "?" + params.join("&");
        }
        // 导入：勾选的组织单元（或岗位）的nodedata，以逗号连接，放入hdSelectedItems
        function copySelected() {
            var kind = "<%= pramSelectType %>".toLowerCase() == "position" ? "position~" : "orgunit";
            var boxes = document.getElementById("kdtreeview").querySelectorAll("input[type=checkbox]");
            var items = [];
            for (var i = 0; i < boxes.length; i++) {
                var data = boxes[i].parentNode.getAttribute("nodedata");
                if (boxes[i].checked && data.toLowerCase().indexOf(kind) == 0) {
                    items.push(data);
                }
            }
            if (items.length == 0) {
                alert("请选择要导入的项目");
                return false;
            }
            document.getElementById("hdSelectedItems").value = items.join(",");
            return true;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div>导入到：<%= pramUnitName %></div>
        <asp:DropDownList ID="drdFrameworkList" runat="server" />
        <kd:KDTreeView ID="kdtreeview" runat="server" />
        <input type="hidden" id="hdSelectedItems" runat="server" />
        <input type="hidden" id="hdWarnInfo" runat="server" />
        <input type="hidden" id="hdErroInfo" runat="server" />
        <label><input type="checkbox" id="ckbCopyAll" runat="server" />复制全部岗位</label>
        <asp:LinkButton ID="lkbCopy" runat="server" OnClientClick="return copySelected();">导入</asp:LinkButton>
        <kde:KDErpButton ID="imgsure" runat="server" OnClientClick="return treePick('kdtreeview');" />
        <kde:KDErpButton ID="cancel" runat="server" OnClientClick="return treeCancel();" />
        <script type="text/javascript">
            var pageReturnValue;
            <asp:Literal ID="ltscript" runat="server" />
            window.returnValue = pageReturnValue;
        </script>
    </form>
</body>
</html>
