<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.PresiveCustomTypeOwner" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>拥有者</title>
<script type="text/javascript">
    // 加入（AddOwner）或删除（DelOwner）拥有者：ID（以逗号分隔）作为XML文档的内容发给ClientGetData
    function f_post(source, type, ids) {
        var x = new XMLHttpRequest();
        x.open("POST", "ClientGetData.aspx?source=" + source + "&type=" + type + "&ItemID=<%= ItemID %>", false);
        x.send("<root>" + ids + "</root>");
        if (x.responseText != "1") { alert(x.responseText); }
        document.getElementById("lbRefresh").click();
    }
    function f_add() {
        var ids = document.getElementById("txtOwnerIds").value;
        if (ids != "") { f_post("AddOwner", document.getElementById("ddlType").value, ids); }
    }
    function f_remove() {
        var boxes = document.getElementsByName("sel"), ids = [];
        for (var i = 0; i < boxes.length; i++) { if (boxes[i].checked) { ids.push(boxes[i].value); } }
        if (ids.length > 0) { f_post("DelOwner", "", ids.join(",")); }
    }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <div class="toolbar">
            <select id="ddlType"><option value="employee">职员</option><option value="position">职位</option><option value="job">职务</option><option value="orgunit">组织单元</option></select>
            <input type="text" id="txtOwnerIds" title="ID，以逗号分隔" /> <a href="javascript:f_add()">加入</a> <a href="javascript:f_remove()">删除</a>
            <asp:LinkButton ID="lbRefresh" runat="server">刷新</asp:LinkButton>
        </div>
        <kd:KDGrid ID="dgItemList" runat="server">
            <Columns>
                <asp:TemplateColumn><ItemTemplate><input type="checkbox" name="sel" value="<%# Eval("ID") %>" /></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# GetOwnerType(Eval("OwnerType")) %></ItemTemplate></asp:TemplateColumn>
                <asp:BoundColumn DataField="Owner" />
            </Columns>
        </kd:KDGrid>
    </form>
</body>
</html>
