<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.MySchemeList" %>
<%@ Register TagPrefix="kdg" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>报表查询方案</title>
    <script type="text/javascript">
        var parentId = '<%= parentId %>', ownerId = '<%= ownerId %>', isFav = '<%= isFav %>', emid = '<%= emid %>', parentCode = '<%= parentCode %>';
        function RepClsIDAndOpenWindow(url) { window.open(url.replace('{PaClsTypeID}', '<%= paClsTypeID %>'), '_blank'); }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="CurrentLocal" runat="server" />
        <asp:LinkButton ID="lbWizard" runat="server">打开报表</asp:LinkButton>
        <asp:LinkButton ID="lbReportDetail" runat="server">详细条件查询</asp:LinkButton>
        <asp:LinkButton ID="lbRadioChanged" runat="server" />
        <input type="hidden" id="hdSchemaId" runat="server" />
        <input type="hidden" id="hdRadio" runat="server" />
        <input type="hidden" id="availHeight" runat="server" value="600" />
        <input type="hidden" id="availWidth" runat="server" value="800" />
        <kdg:KDGrid ID="dgItemList" runat="server" OnItemDataBound="dgItemList_ItemDataBound" OnItemCommand="dgItemList_ItemCommand">
            <Columns>
                <asp:TemplateColumn>
                    <ItemTemplate><input type="radio" name="rdScheme" value="<%# Eval("ID") %>" onclick="document.getElementById('hdSchemaId').value = this.value;" /></ItemTemplate>
                </asp:TemplateColumn>
                <asp:TemplateColumn>
                    <ItemTemplate>
                        <asp:Label ID="Label1" runat="server" Text='<%# Eval("SchemaName") %>' />
                        <asp:LinkButton ID="lbnOpenSelectedReport" runat="server" CommandName="OpenSelectedReport" CommandArgument='<%# Eval("ID") %>' Text='<%# Eval("SchemaName") %>' />
                    </ItemTemplate>
                </asp:TemplateColumn>
                <asp:BoundColumn DataField="ReportName" />
                <asp:BoundColumn DataField="Name" />
            </Columns>
        </kdg:KDGrid>
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
