<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.MessageCenter.PreviseAdvSearch" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>预警条件</title>
<script type="text/javascript">
    // 条件：Variable元素（table、field、fieldName、compare、value、last、valueType），可选字段见conditionXml中的Field
    var conditions = [];
    function f_init() {
        var doc = new DOMParser().parseFromString("<root>" + document.getElementById("conditionXml").text + "</root>", "text/xml");
        var list = document.getElementById("selField");
        var fields = doc.getElementsByTagName("Field");
        for (var i = 0; i < fields.length; i++) {
            var o = document.createElement("option");
            o.value = fields[i].getAttribute("table") + "|" + fields[i].getAttribute("field") + "|" + fields[i].getAttribute("valueType");
            o.text = fields[i].getAttribute("fieldName");
            list.appendChild(o);
        }
        var saved = doc.getElementsByTagName("Variable");
        for (var j = 0; j < saved.length; j++) { conditions.push(new XMLSerializer().serializeToString(saved[j])); }
        f_show();
    }
    function f_esc(s) { return s.replace(/&/g, "&amp;").replace(/"/g, "&quot;").replace(/</g, "&lt;"); }
    function f_add() {
        var list = document.getElementById("selField"), f = list.value.split("|");
        conditions.push('<Variable table="' + f[0] + '" field="' + f[1] + '" fieldName="' + f_esc(list.options[list.selectedIndex].text)
            + '" compare="' + f_esc(document.getElementById("selCompare").value) + '" value="' + f_esc(document.getElementById("txtValue").value)
            + '" left="" right="" last="AND" valueType="' + f[2] + '" />');
        f_show();
    }
    function f_clear() { conditions = []; f_show(); }
    function f_show() { document.getElementById("conditionList").textContent = conditions.join("\n"); }
    // 保存：条件写入表单（constr为 条件$排序$显示项目），建立或修改方案；由预警规则页打开时也写回该页
    function f_save() {
        var where = conditions.join("");
        document.getElementById("hdWhere").value = encodeURIComponent(where);
        document.getElementById("constr").value = where + "$$";
        if (window.opener && opener.document.getElementById("constr")) {
            opener.document.getElementById("constr").value = where + "$$";
            opener.document.getElementById("hdSchemaWhere").value = encodeURIComponent(where);
        }
        __doPostBack("lbSave", "");
    }
</script>
</head>
<body onload="f_init()">
    <form id="form1" runat="server">
        <asp:DropDownList ID="ddlMultiTables" runat="server" AutoPostBack="true" />
        <script type="text/xml" id="conditionXml"><asp:Literal ID="ltCondition" runat="server" /></script>
        <div>
            <select id="selField"></select>
            <select id="selCompare"><option>=</option><option>&lt;&gt;</option><option>like</option><option>&gt;</option><option>&lt;</option><option>&gt;=</option><option>&lt;=</option></select>
            <input type="text" id="txtValue" /> <a href="javascript:f_add()">添加条件</a> <a href="javascript:f_clear()">清除</a>
        </div>
        <pre id="conditionList"></pre>
        <input type="hidden" id="hdSchemeID" runat="server" /><input type="hidden" id="constr" runat="server" /><input type="hidden" id="sqlstr" runat="server" />
        <input type="hidden" id="hdSelect" runat="server" /><input type="hidden" id="hdSort" runat="server" /><input type="hidden" id="hdWhere" runat="server" />
        <input type="hidden" id="hdAdvance" runat="server" /><input type="hidden" id="hdStatMode" runat="server" />
        <input type="hidden" id="hdQueryName" runat="server" /><input type="hidden" id="schemename" runat="server" />
        <input type="button" value="确定" onclick="f_save()" /> <asp:LinkButton ID="lbSave" runat="server" /> <asp:LinkButton ID="lbDelete" runat="server">删除条件</asp:LinkButton>
        <script type="text/javascript">
            <asp:Literal ID="ltscript" runat="server" />
            if (typeof pageReturnValue != "undefined" && window.opener && opener.document.getElementById("hdSchemaID")) {
                opener.document.getElementById("hdSchemaID").value = pageReturnValue;
            }
        </script>
    </form>
</body>
</html>
