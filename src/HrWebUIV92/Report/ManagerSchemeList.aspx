<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.ManagerSchemeList" %>
<%@ Register TagPrefix="kdg" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>查询方案分配</title>
    <script type="text/javascript">
        var parentId = '<%= parentId %>';
        function RepClsIDAndOpenWindow(url) { window.open(url.replace('{PaClsTypeID}', '0'), '_blank'); }
        // 把选中的方案设为可分配方案（归入查询方案分配类别）
        function setAssign() {
            var id = document.getElementById('hdSchemaId').value;
            if (!id) { alert('请先选择方案！'); return; }
            window.open('SetSchemeAssign.aspx?SchemeID=' + id, '_blank', 'width=560,height=420');
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="CurrentLocal" runat="server" />
        <asp:LinkButton ID="lbWizard" runat="server">打开报表</asp:LinkButton>
        <asp:LinkButton ID="lbReportDetail" runat="server">详细条件查询</asp:LinkButton>
        <asp:LinkButton ID="lbRadioChanged" runat="server" />
        <a href="SchemeSort.aspx?parentId=<%= parentId %>" target="_blank">方案排序</a>
        <a href="#" onclick="setAssign(); return false;">设为可分配方案</a>
        <input type="hidden" id="hdSchemaId" runat="server" />
        <input type="hidden" id="availHeight" runat="server" value="600" />
        <input type="hidden" id="availWidth" runat="server" value="800" />
        <kdg:KDGrid ID="dgItemList" runat="server">
            <Columns>
                <asp:TemplateColumn>
                    <ItemTemplate><input type="radio" name="rdScheme" value="<%# Eval("ID") %>" onclick="document.getElementById('hdSchemaId').value = this.value;" /></ItemTemplate>
                </asp:TemplateColumn>
                <asp:BoundColumn DataField="SchemaName" />
                <asp:BoundColumn DataField="ReportName" />
                <asp:BoundColumn DataField="Name" />
            </Columns>
        </kdg:KDGrid>
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
