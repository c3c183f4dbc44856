<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.MySchemeList" %>
<%@ Register TagPrefix="kdg" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>报表查询方案</title>
    <script type="text/javascript" src="ReportLedger.js"></script>
    <script type="text/javascript">
        var parentId = '<%= parentId %>', ownerId = '<%= ownerId %>', isFav = '<%= isFav %>', emid = '<%= emid %>', parentCode = '<%= parentCode %>';
        function RepClsIDAndOpenWindow(url) { window.open(url.replace('{PaClsTypeID}', '<%= paClsTypeID %>'), '_blank'); }
        // 方案的对话框（带选中的方案与拥有者）：返回true时刷新列表（没有模式窗口时在新窗口中打开，由它交给f7Picked）
        function schemeDialog(page, needScheme) {
            var id = document.getElementById('hdSchemaId').value;
            if (needScheme && !id) { alert('请先选择方案！'); return; }
            var url = page + (page.indexOf('?') < 0 ? '?' : '&') + 'schemaId=' + id + '&ownerId=' + ownerId;
            var reload = function (saved) { if (saved) location.href = location.href; };
            openPicker(url, reload, null, 'width=560,height=420');
        }
        // 删除拥有者：选出要从方案拿掉的员工（选择窗口调用remove时，相对地址会按选择窗口的页面解析，故带上本页的路径）
        function deleteOwners() {
            if (!document.getElementById('hdSchemaId').value) { alert('请先选择方案！'); return; }
            var url = '../Public/F7Select.aspx?SelectType=employee&AllowMultiSelect=true';
            var remove = function (picked) { if (picked && picked.length > 0) schemeDialog(location.pathname.replace(/[^\/]*$/, '') + 'SchemaOwnerDelete.aspx?DeleteItemsID=' + picked.map(function (p) { return p.id; }).join(','), true); };
            openPicker(url, remove);
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="CurrentLocal" runat="server" />
        <asp:LinkButton ID="lbWizard" runat="server">打开报表</asp:LinkButton>
        <asp:LinkButton ID="lbReportDetail" runat="server">详细条件查询</asp:LinkButton>
        <asp:LinkButton ID="lbRadioChanged" runat="server" />
        <a href="#" onclick="schemeDialog('SetFavSchemeType.aspx', true); return false;">设定个人收藏夹类别</a>
        <a href="#" onclick="schemeDialog('SchemaOwnerAdd.aspx', true); return false;">添加拥有者</a>
        <a href="#" onclick="deleteOwners(); return false;">删除拥有者</a>
        <a href="#" onclick="schemeDialog('SchemaMove.aspx', true); return false;">方案转移</a>
        <a href="#" onclick="schemeDialog('SchemeSort.aspx?parentId=' + parentId, false); return false;">方案排序</a>
        <a href="MOtherSchemeType.aspx?PaClsTypeID=<%= paClsTypeID %>" target="_parent">维护其它用户的个人收藏夹类别</a>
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
