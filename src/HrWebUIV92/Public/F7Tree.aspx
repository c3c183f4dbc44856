<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.F7Tree" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<%@ Register TagPrefix="kde" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>F7</title>
    <script type="text/javascript" src="F7.js"></script>
    <script type="text/javascript">
        var f7RootData = <%= HttpUtility.JavaScriptStringEncode(pramCustomRootItemData ?? "", true) %>;

        // 点选树节点：按节点所带的字段（nodedata的第一段）与值（最后一段，没有时为节点ID）查询
        document.onclick = function (e) {
            var target = (e || window.event).target;
            if (target.tagName != "SPAN" || target.parentNode.tagName != "LI") {
                return;
            }
            var li = target.parentNode;
            var data = li.getAttribute("nodedata") || "";
            if (data == "@Void") {
                f7LoadTree(li.parentNode.parentNode);
                return;
            }
            var old = document.querySelectorAll("li[selected]");
            for (var i = 0; i < old.length; i++) {
                old[i].removeAttribute("selected");
                old[i].querySelector("span").style.background = "";
            }
            li.setAttribute("selected", "selected");
            target.style.background = "#cde";
            var parts = data.split("~");
            var value = parts.length > 1 ? parts[parts.length - 1] : li.getAttribute("nodeid");
            f7Host().f7Search(parts[0].replace(/^\s+|\s+$/g, ""), value, "");
        };

        // 组织树按需取数：向本页POST根节点编码（postdata=true），得到TreeViewData（TreeNode：ID、Text、NodeData、Expend）
        function f7LoadTree(parentLi) {
            var root = f7RootData;
            var list = document.getElementById("kdtreeview");
            if (parentLi && parentLi.tagName == "LI") {
                var parts = (parentLi.getAttribute("nodedata") || "").split("~");
                root = parts[parts.length - 1];
            }
            var xhr = new XMLHttpRequest();
            xhr.open("POST", location.pathname + location.search + "&postdata=true", false);
            xhr.setRequestHeader("Content-Type", "text/xml; charset=utf-8");
            xhr.send("<root>" + f7XmlText(root) + "</root>");
            var doc = new DOMParser().parseFromString(xhr.responseText, "text/xml");
            var nodes = doc.documentElement.childNodes;
            if (parentLi && parentLi.tagName == "LI") {
                var ul = parentLi.querySelector("ul");
                if (ul) {
                    parentLi.removeChild(ul);
                }
                if (nodes.length > 0) {
                    var children = f7TreeList(nodes[0].childNodes);
                    if (children) {
                        parentLi.appendChild(children);
                    }
                }
            } else {
                list.innerHTML = "";
                var all = f7TreeList(nodes);
                if (all) {
                    list.appendChild(all);
                }
            }
        }

        function f7TreeList(nodes) {
            var ul = null;
            for (var i = 0; i < nodes.length; i++) {
                var n = nodes[i];
                if (n.nodeType != 1) {
                    continue;
                }
                ul = ul || document.createElement("ul");
                var li = document.createElement("li");
                li.setAttribute("nodeid", n.getAttribute("ID"));
                li.setAttribute("nodedata", n.getAttribute("NodeData"));
                var span = document.createElement("span");
                span.textContent = n.getAttribute("Text");
                li.appendChild(span);
                var sub = f7TreeList(n.childNodes);
                if (sub) {
                    li.appendChild(sub);
                }
                ul.appendChild(li);
            }
            return ul;
        }

        // 快捷查询：所选字段的值包含输入值；快捷查询模式时按所选方式（精确、模糊）查询以“,”或“;”分开的各值
        function f7QuickSearch() {
            var field = document.getElementById("ddlField").value;
            var value = document.getElementById("txtValue").value;
            var compare = document.getElementById("chkIsSelectedShortCutMode").checked ? document.getElementById("ddlLogicalField").value : "fuzzy";
            f7Host().f7Search(field, value, compare);
            return false;
        }

        window.onload = function () {
            var type = f7Host().f7Setting.selectType.toLowerCase();
            var lazy = ["employee", "orgunit", "position", "reengage", "outofposition"];
            if (lazy.indexOf(type) >= 0 && document.getElementById("kdtreeview").querySelectorAll("li").length == 0) {
                f7LoadTree(null);
            }
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <kd:KDTreeView ID="kdtreeview" runat="server" />
        <div>
            <asp:DropDownList ID="ddlField" runat="server" />
            <asp:TextBox ID="txtValue" runat="server" />
            <kde:KDErpButton ID="imgsure" runat="server" OnClientClick="return f7QuickSearch();" />
        </div>
        <div>
            <asp:CheckBox ID="chkIsSelectedShortCutMode" runat="server" />
            <asp:DropDownList ID="ddlLogicalField" runat="server">
                <asp:ListItem Value="exact" Text="精确搜索" />
                <asp:ListItem Value="fuzzy" Text="模糊搜索" />
            </asp:DropDownList>
            <asp:Label ID="lblInfo" runat="server" />
        </div>
        <kde:KDErpButton ID="imgBtnAdv" runat="server" OnClientClick="f7Host().f7Advance(); return false;" />
        <input type="hidden" id="hdSchemeID" runat="server" />
        <input type="hidden" id="constr" runat="server" />
        <input type="hidden" id="sqlstr" runat="server" />
        <input type="hidden" id="hdSelect" runat="server" />
        <input type="hidden" id="hdSort" runat="server" />
        <input type="hidden" id="hdWhere" runat="server" />
        <input type="hidden" id="hdAdvance" runat="server" />
        <input type="hidden" id="hdStatMode" runat="server" />
        <input type="hidden" id="hdQueryName" runat="server" />
        <input type="hidden" id="schemename" runat="server" />
    </form>
    <iframe name="f7schema" src="F7SchemaTree.aspx?type=<%= HttpUtility.UrlEncode(pramSelectType ?? "") %>&amp;GroupType=Schema&amp;IsShowDetail=true" style="width:100%;height:160px;border:0"></iframe>
</body>
</html>
