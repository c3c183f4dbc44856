<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Public.F7SchemaManage" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>整理收藏夹</title>
    <script type="text/javascript" src="F7.js"></script>
    <script type="text/javascript">
        var f7Key = <%= HttpUtility.JavaScriptStringEncode(FItemClassKey, true) %>;
        var f7Node = null;

        // 所选的节点：文件夹（名称[代码]，nodedata为“说明~Folder~代码”）、方案（nodedata为“查询类型~Detail”）或根
        function f7SchemaPicked(li) {
            var parts = (li.getAttribute("nodedata") || "").split("~");
            var text = li.querySelector("span").textContent;
            var parentLi = li.parentNode.parentNode;
            f7Node = { id: li.getAttribute("nodeid"), kind: parts[1] == "Folder" ? "Folder" : parts[parts.length - 1] == "Detail" ? "Detail" : "root",
                name: text, number: "", remark: "", folder: parentLi.tagName == "LI" ? parentLi.getAttribute("nodeid") : "root" };
            if (f7Node.kind == "Folder") {
                f7Node.number = parts.slice(2).join("~");
                f7Node.remark = parts[0];
                f7Node.name = text.substring(0, text.length - f7Node.number.length - 2);
            }
            document.getElementById("txtName").value = f7Node.kind == "root" ? "" : f7Node.name;
            document.getElementById("txtCode").value = f7Node.number;
            document.getElementById("txtRemark").value = f7Node.remark;
            var move = document.getElementById("moveTo");
            move.innerHTML = "";
            var folders = window.frames["schematree"].document.querySelectorAll("li[nodedata*='~Folder~'], li[nodeid='root']");
            for (var i = 0; i < folders.length; i++) {
                var o = document.createElement("option");
                o.value = folders[i].getAttribute("nodeid");
                o.textContent = folders[i].querySelector("span").textContent;
                o.selected = o.value == f7Node.folder;
                move.appendChild(o);
            }
        }

        function f7Changed() {
            window.frames["schematree"].location.reload();
            var host = f7Host();
            if (host) {
                host.f7FavouritesChanged();
            }
        }

        // 保存：文件夹改名称、代码、说明（UpdateItem），方案改名称、移到所选文件夹（UpdateSchema）
        function f7SaveNode() {
            if (!f7Node || f7Node.kind == "root") {
                return false;
            }
            var name = document.getElementById("txtName").value;
            var result;
            if (f7Node.kind == "Folder") {
                result = f7Data(f7Query({ source: "UpdateItem", ItemID: f7Node.id, FName: name, FNumber: document.getElementById("txtCode").value,
                    FItemClassKey: f7Key, oldItemName: f7Node.name, oldItemNumber: f7Node.number }),
                    "<root><FRemark>" + f7XmlText(document.getElementById("txtRemark").value) + "</FRemark></root>");
            } else {
                result = f7Data(f7Query({ source: "UpdateSchema", SchemaID: f7Node.id, schemaName: name,
                    newItemID: document.getElementById("moveTo").value, OldItemID: f7Node.folder }));
            }
            if (result != "true") {
                alert(result);
                return false;
            }
            f7Changed();
            return false;
        }

        // 删除：文件夹（其中的方案回到根下）或方案
        function f7DeleteNode() {
            if (!f7Node || f7Node.kind == "root" || !confirm("确实要删除吗？")) {
                return false;
            }
            var result = f7Node.kind == "Folder" ? f7Data(f7Query({ source: "DeleteItem", ItemID: f7Node.id }))
                : f7Data(f7Query({ source: "DeleteSchema", SchemaID: f7Node.id, OldItemID: f7Node.folder }));
            if (result != "true") {
                alert(result);
                return false;
            }
            f7Node = null;
            f7Changed();
            return false;
        }

        // 新建文件夹（在所选文件夹下）
        function f7NewFolder() {
            var parentNumber = f7Node && f7Node.kind == "Folder" ? f7Node.number : "";
            window.open("F7SchemaType.aspx?" + f7Query({ ParentNumber: parentNumber, FItemClassKey: f7Key }), "f7schematype", "width=420,height=300");
            return false;
        }

        function f7FolderAdded() {
            f7Changed();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <iframe name="schematree" src="F7SchemaTree.aspx?type=<%= HttpUtility.UrlEncode(Type) %>&amp;GroupType=<%= HttpUtility.UrlEncode(GroupType) %>&amp;IsShowDetail=<%= IsShowDetail ? "true" : "false" %>" style="width:45%;height:300px;border:0"></iframe>
        <div>
            <div><asp:Label ID="lbName" runat="server" Text="名称" /><asp:TextBox ID="txtName" runat="server" /></div>
            <div><asp:Label ID="lbCode" runat="server" Text="代码" /><asp:TextBox ID="txtCode" runat="server" /></div>
            <div><asp:TextBox ID="lbRemark" runat="server" Text="说明" ReadOnly="true" BorderStyle="None" /><asp:TextBox ID="txtRemark" runat="server" /></div>
            <div>所在文件夹：<select id="moveTo"></select></div>
            <input type="button" value="新建文件夹" onclick="f7NewFolder()" />
            <input type="button" value="保存" onclick="f7SaveNode()" />
            <input type="button" value="删除" onclick="f7DeleteNode()" />
            <input type="button" value="返回" onclick="f7Host() &amp;&amp; f7Host().f7Repeat()" />
        </div>
    </form>
</body>
</html>
