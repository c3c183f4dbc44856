<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.PUB_Help" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>帮助</title></head>
<body>
    <form id="form1" runat="server">
        <asp:CheckBox ID="CheckBox1" runat="server" AutoPostBack="true" Text="显示帮助向导" />
        <input type="hidden" id="permissionID" runat="server" />
        <input type="hidden" id="permissionName" runat="server" />
        <asp:LinkButton ID="TreenodeSelectChanged" runat="server" style="display:none" />
        <kd:KDTreeView ID="FunctionDesTree" runat="server" ExpandLevel="2" />
        <kd:KDGrid ID="FunctionDesList" runat="server">
            <Columns>
                <asp:BoundColumn DataField="PermissionName" HeaderText="功能模块" />
                <asp:BoundColumn DataField="FunctionName" HeaderText="功能" />
                <asp:BoundColumn DataField="Description" HeaderText="说明" />
                <asp:TemplateColumn HeaderText="新增">
                    <ItemTemplate><%# ConvertNewVersion(DataBinder.Eval(Container.DataItem, "IsNew")) %></ItemTemplate>
                </asp:TemplateColumn>
            </Columns>
        </kd:KDGrid>
        <script type="text/javascript">
            document.getElementById('FunctionDesTree').onclick = function (e) {
                var el = (e || window.event).target;
                while (el && el.tagName != 'LI') { el = el.parentNode; }
                if (!el) { return; }
                document.getElementById('permissionID').value = el.getAttribute('nodeid');
                document.getElementById('permissionName').value = el.getElementsByTagName('span')[0].innerText;
                <%= ClientScript.GetPostBackEventReference(TreenodeSelectChanged, "") %>;
            };
        </script>
    </form>
</body>
</html>
