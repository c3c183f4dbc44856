<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.SchemaWizard" %>
<%@ Register TagPrefix="kdg" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>查询向导</title></head>
<body>
    <form id="form1" runat="server">
        <kdg:KDGrid ID="dgItemList" runat="server">
            <Columns>
                <asp:TemplateColumn>
                    <ItemTemplate><input type="radio" name="rdScheme" value="<%# Eval("Id") %>" /></ItemTemplate>
                </asp:TemplateColumn>
                <asp:BoundColumn DataField="Name" />
            </Columns>
        </kdg:KDGrid>
        <asp:CheckBox ID="cbxIsDisplay" runat="server" AutoPostBack="true" />
    </form>
</body>
</html>
