<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.MessageCenter.PreviseLeftTree" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>预警</title>
<script type="text/javascript">
    // 选中的节点：点击树中的自定义预警类别时记下（节点ID为类别ID，节点数据为“CustomPreviseProject~代码”）
    var itemId = "", itemNumber = "", classId = "<%= FItemClassID %>";
    document.addEventListener("click", function (e) {
        for (var n = e.target; n && n.tagName; n = n.parentNode) {
            if (n.tagName == "LI") {
                var data = (n.getAttribute("nodedata") || "").split("~");
                itemId = data[0] == "CustomPreviseProject" ? n.getAttribute("nodeid") : "";
                itemNumber = data[0] == "CustomPreviseProject" ? data[1] : "";
                return;
            }
        }
    });
    function f_open(url) { window.open(url, "_blank", "width=500,height=360"); }
    function f_new() { f_open("PreviseCustomNewType.aspx?FItemClassID=" + classId + "&ParentNumber=" + encodeURIComponent(itemNumber)); }
    function f_need() { if (itemId == "") { alert("请先选择自定义预警类别。"); return false; } return true; }
    function f_edit() { if (f_need()) { f_open("PreviseCustomNewType.aspx?mode=edit&ItemID=" + itemId); } }
    function f_owner() { if (f_need()) { f_open("PresiveCustomTypeOwner.aspx?ItemID=" + itemId); } }
    function f_delete() {
        if (!f_need() || !confirm("删除该类别及其下级类别？")) { return; }
        var x = new XMLHttpRequest();
        x.open("GET", "ClientGetData.aspx?source=deletePreviseItem&ItemID=" + itemId, false);
        x.send(null);
        if (x.responseText != "1") { alert(x.responseText); } else { location.reload(); }
    }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <div class="toolbar"><a href="javascript:f_new()">新增类别</a> <a href="javascript:f_edit()">修改</a> <a href="javascript:f_delete()">删除</a>
            <a href="javascript:f_owner()">拥有者</a> <a href="javascript:location.reload()">刷新</a></div>
        <kd:KDTreeView ID="kdtreeview" runat="server" />
    </form>
</body>
</html>
