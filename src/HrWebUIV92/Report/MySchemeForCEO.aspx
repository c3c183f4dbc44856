<%@ Page Language="C#" AutoEventWireup="true" Inherits="HrWebUIV92.Report.MySchemeForCEO" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>我的报表</title>
    <script type="text/javascript">
        function RepClsIDAndOpenWindow(url) { window.open(url.replace('{PaClsTypeID}', '<%= paClsTypeID %>'), '_blank'); }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="hdSchemaId" runat="server" />
        <input type="hidden" id="availHeight" runat="server" value="600" />
        <input type="hidden" id="availWidth" runat="server" value="800" />
        <ul class="ceo<%= imgIndex %>">
            <asp:Repeater ID="rpt" runat="server" OnItemCommand="rpt_ItemCommand">
                <ItemTemplate>
                    <li><asp:LinkButton ID="lbnOpen" runat="server" CommandName="OpenSelectedReport" CommandArgument='<%# Eval("ID") %>' Text='<%# Eval("SchemaName") %>' /></li>
                </ItemTemplate>
            </asp:Repeater>
        </ul>
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
