<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.F7Advance" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<%@ Register TagPrefix="kde" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>高级查询</title>
    <script type="text/javascript" src="F7.js"></script>
    <script type="text/javascript">
        // 条件字段（F7定义的Condition/Variable）
        function f7Fields() {
            var text = document.getElementById("f7conditions").value;
            var doc = new DOMParser().parseFromString("<Condition>" + text + "</Condition>", "text/xml");
            var list = doc.getElementsByTagName("Variable");
            var fields = [];
            for (var i = 0; i < list.length; i++) {
                fields.push({ table: list[i].getAttribute("table"), field: list[i].getAttribute("field"),
                    showName: list[i].getAttribute("showName"), valueType: (list[i].getAttribute("valueType") || "string").toLowerCase() });
            }
            return fields;
        }

        function f7AddRow() {
            var fields = f7Fields();
            var row = document.createElement("div");
            row.className = "f7cond";
            var logic = document.createElement("select");
            logic.className = "logic";
            logic.innerHTML = "<option value='and'>并且</option><option value='or'>或者</option>";
            var field = document.createElement("select");
            field.className = "field";
            for (var i = 0; i < fields.length; i++) {
                var o = document.createElement("option");
                o.value = i;
                o.textContent = fields[i].showName;
                field.appendChild(o);
            }
            var op = document.createElement("select");
            op.className = "op";
            op.innerHTML = "<option value='like'>包含</option><option value='left'>开头是</option><option value='='>等于</option>"
                + "<option value='&lt;&gt;'>不等于</option><option value='&gt;'>大于</option><option value='&lt;'>小于</option>"
                + "<option value='&gt;='>大于等于</option><option value='&lt;='>小于等于</option>";
            var value = document.createElement("input");
            value.className = "value";
            row.appendChild(logic);
            row.appendChild(field);
            row.appendChild(op);
            row.appendChild(value);
            document.getElementById("f7rows").appendChild(row);
        }

        function f7Quote(text) {
            return "'" + String(text).replace(/'/g, "''") + "'";
        }

        // 由各行条件构建条件SQL与条件字段（“序号,表,字段”以“~”连接），交给F7选择框查询
        function f7Submit() {
            var fields = f7Fields();
            var rows = document.querySelectorAll(".f7cond");
            var where = "";
            var used = [];
            for (var i = 0; i < rows.length; i++) {
                var value = rows[i].querySelector(".value").value;
                if (value === "") {
                    continue;
                }
                var f = fields[rows[i].querySelector(".field").value];
                var op = rows[i].querySelector(".op").value;
                var column = f.table + "." + f.field;
                var expr;
                if (op == "like" || op == "left") {
                    expr = "CAST(" + column + " AS varchar) LIKE " + f7Quote((op == "like" ? "%" : "") + value.replace(/[\\%_]/g, "\\$&") + "%");
                } else if (f.valueType == "number" || f.valueType == "int" || f.valueType == "decimal") {
                    if (!isFinite(value)) {
                        alert(f.showName + "：请输入数值");
                        return false;
                    }
                    expr = column + " " + op + " " + Number(value);
                } else {
                    expr = column + " " + op + " " + f7Quote(value);
                }
                where += (where == "" ? "" : " " + rows[i].querySelector(".logic").value + " ") + expr;
                used.push(used.length + "," + f.table + "," + f.field);
            }
            document.getElementById("hdWhere").value = where;
            document.getElementById("constr").value = used.join("~");
            f7Host().f7AdvSearch(where, used.join("~"));
            return false;
        }

        function f7Reset() {
            document.getElementById("f7rows").innerHTML = "";
            for (var i = 0; i < 3; i++) {
                f7AddRow();
            }
            return false;
        }
    </script>
</head>
<body onload="f7Reset()">
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" text="高级查询" />
        <textarea id="f7conditions" style="display:none"><asp:Literal ID="ltCondition" runat="server" Mode="Encode" /></textarea>
        <div id="f7rows"></div>
        <input type="button" value="增加条件" onclick="f7AddRow()" />
        <kde:KDErpButton ID="imgsure" runat="server" OnClientClick="return f7Submit();" />
        <kde:KDErpButton ID="cancel" runat="server" OnClientClick="return f7Reset();" />
        <asp:LinkButton ID="lbsubmit" runat="server" Visible="false" />
        <input type="hidden" id="hdSchemeID" runat="server" />
        <input type="hidden" id="constr" runat="server" />
        <input type="hidden" id="hdWhere" runat="server" />
        <input type="hidden" id="tabIndex" runat="server" />
        <input type="hidden" id="schemename" runat="server" />
        <script type="text/javascript">
            <asp:Literal ID="ltscript" runat="server" />
        </script>
    </form>
</body>
</html>
