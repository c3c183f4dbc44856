<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.MessageCenter.PreviseCustomProject" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>预警项目</title>
<script type="text/javascript">
    // 所选的预警值字段、关联字段与显示字段写入本页与上层页（自定义预警规则）的隐藏域
    function f_parent(id, value) {
        if (window.parent != window && parent.document.getElementById(id)) { parent.document.getElementById(id).value = value; }
    }
    function f_publish() {
        f_parent("hdWhereID", document.getElementById("hdWhere").value);
        f_parent("hdRelationID", document.getElementById("hdRelation").value);
        f_parent("hdProjectXml", document.getElementById("hdSelect").value);
    }
    function onWhereRadioButtonChange(ctl, fieldId) { document.getElementById("hdWhere").value = fieldId; f_publish(); }
    function onRelationRadioButtonChange(ctl, fieldId) { document.getElementById("hdRelation").value = fieldId; f_publish(); }
    function onSelectCheckBoxChange(ctl, fieldId) {
        var doc = new DOMParser().parseFromString(document.getElementById("hdSelect").value || "<root/>", "text/xml");
        var items = doc.getElementsByTagName("item"), found = null;
        for (var i = 0; i < items.length; i++) {
            if (items[i].getElementsByTagName("fieldid")[0].textContent == fieldId) { found = items[i]; }
        }
        if (document.getElementById(ctl).checked && !found) {
            var item = doc.createElement("item"), t = doc.createElement("tableid"), f = doc.createElement("fieldid");
            t.textContent = document.getElementById("hdTableId").value; f.textContent = fieldId;
            item.appendChild(t); item.appendChild(f); doc.documentElement.appendChild(item);
        } else if (!document.getElementById(ctl).checked && found) {
            found.parentNode.removeChild(found);
        }
        document.getElementById("hdSelect").value = new XMLSerializer().serializeToString(doc);
        f_publish();
    }
</script>
</head>
<body onload="f_publish()">
    <form id="form1" runat="server">
        <asp:Table ID="tableHeader" runat="server" />
        <asp:Table ID="myTable" runat="server" />
        <input type="hidden" id="hdTableId" runat="server" /><input type="hidden" id="hdCategoryId" runat="server" />
        <input type="hidden" id="hdPreviseType" runat="server" /><input type="hidden" id="hdWhere" runat="server" />
        <input type="hidden" id="hdRelation" runat="server" /><input type="hidden" id="hdSelect" runat="server" />
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
