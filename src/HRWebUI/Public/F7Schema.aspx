<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Public.F7Schema" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title><%= HttpUtility.HtmlEncode(title) %></title>
    <script type="text/javascript" src="F7.js"></script>
    <script type="text/javascript">
        var f7Folder = "root";

        // 所选的文件夹（左边的树）
        function f7SchemaPicked(li) {
            var parts = (li.getAttribute("nodedata") || "").split("~");
            if (parts[1] == "Folder" || parts[1] == "root") {
                f7Folder = li.getAttribute("nodeid");
                document.getElementById("folder").textContent = li.querySelector("span").textContent;
            }
        }

        // 把F7选择框最近一次的查询保存为方案，放入所选的文件夹（GetDataForClient.aspx?source=SaveSchemaItem）
        function f7Save() {
            var name = document.getElementById("txtSchemaname").value.replace(/^\s+|\s+$/g, "");
            if (name == "") {
                alert(f7NameRequired);
                return false;
            }
            var host = f7Host();
            var last = host ? host.f7LastSearch() : null;
            if (!last) {
                alert("请先查询");
                return false;
            }
            var xml = "<root><searchType>" + f7XmlText(last.searchType) + "</searchType><conditionField>" + f7XmlText(last.field)
                + "</conditionField><conditionFieldValue>" + f7XmlText(last.value) + "</conditionFieldValue><conditionInParam>"
                + f7XmlText(host.f7Setting.inParam) + "</conditionInParam><conditionSql>" + f7XmlText(last.sql)
                + "</conditionSql><conditionFields>" + f7XmlText(last.fields) + "</conditionFields></root>";
            var result = f7Data(f7Query({ source: "SaveSchemaItem", FName: name, FItemID: f7Folder,
                FItemClassKey: <%= HttpUtility.JavaScriptStringEncode(FItemClassKey, true) %>, searchType: last.searchType }), xml);
            if (result != "true") {
                alert("保存失败");
                return false;
            }
            host.f7FavouritesChanged();
            host.f7Repeat();
            return false;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <div>名称：<asp:TextBox ID="txtSchemaname" runat="server" MaxLength="100" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtSchemaname" EnableClientScript="false" /></div>
        <div>放入：<span id="folder"></span></div>
        <iframe name="folders" src="F7SchemaTree.aspx?type=<%= HttpUtility.UrlEncode(Type) %>&amp;GroupType=<%= HttpUtility.UrlEncode(GroupType) %>&amp;IsShowDetail=false" style="width:100%;height:200px;border:0"></iframe>
        <input type="button" value="确定" onclick="f7Save()" />
        <input type="button" value="取消" onclick="f7Host().f7Repeat()" />
        <script type="text/javascript">
            var f7NameRequired = <%= HttpUtility.JavaScriptStringEncode(RequiredFieldValidator1.ErrorMessage ?? "", true) %>;
            <asp:Literal ID="lbscript" runat="server" />
        </script>
    </form>
</body>
</html>
