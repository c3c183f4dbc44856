<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.WebReport_List" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<%@ Register TagPrefix="kdg" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>报表列表</title>
    <script type="text/javascript">
        // 勾选的报表（删除）
        function f_selected() {
            var boxes = document.getElementsByName('chkItem'), ids = [];
            for (var i = 0; i < boxes.length; i++) { if (boxes[i].checked) { ids.push(boxes[i].value); } }
            return ids;
        }
        // 点选的报表（改名、发布、设计）：记下ID和名称
        function f_select(row) {
            document.getElementById('reportId').value = row.querySelector('input[name=chkItem]').value;
            document.getElementById('reportName').value = row.getAttribute('itemName') || '';
        }
        function f_rename() {
            var name = prompt('报表名称', document.getElementById('reportName').value);
            if (name) { document.getElementById('reportName').value = name; __doPostBack('lbnChangeReportName', ''); }
        }
        function f_issue() { __doPostBack('lbnIssueReport', ''); }
        function f_design() { window.open('WebReport.aspx?ReportID=' + encodeURIComponent(document.getElementById('reportId').value), '_blank'); }
        function f_delete() {
            var ids = f_selected();
            if (ids.length > 0) { window.open('WebReport_Delete.aspx?ItemsID=' + ids.join(','), '_blank'); }
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <input type="hidden" id="reportName" runat="server" />
        <input type="hidden" id="reportId" runat="server" />
        <input type="hidden" id="hdTabIndex" runat="server" value="0" />
        <a href="javascript:f_design()">设计</a>
        <a href="javascript:f_rename()">重命名</a>
        <a href="javascript:f_issue()">发布</a>
        <a href="javascript:f_delete()">删除</a>
        <asp:LinkButton ID="lbnChangeReportName" runat="server" />
        <asp:LinkButton ID="lbnIssueReport" runat="server" />
        <asp:LinkButton ID="lbRefresh" runat="server">刷新</asp:LinkButton>
        <h4>内置报表</h4>
        <kdg:KDGrid ID="KDGrid1" runat="server">
            <Columns>
                <asp:TemplateColumn><ItemTemplate><input type="checkbox" name="chkItem" value="<%# Eval("ID") %>" /></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# Container.ItemIndex + 1 %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><a href="javascript:void(0)" onclick="f_select(this.parentNode.parentNode)"><%# HttpUtility.HtmlEncode(Eval("Name")) %></a></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# GetReportType(Container.DataItem) %></ItemTemplate></asp:TemplateColumn>
                <kdg:RequireGenerateAttributeColumn DataField="CreateTime" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                <asp:TemplateColumn><ItemTemplate><%# GetReportIssuedStatus(Container.DataItem) %></ItemTemplate></asp:TemplateColumn>
            </Columns>
        </kdg:KDGrid>
        <h4>自定义报表</h4>
        <kdg:KDGrid ID="KDGrid2" runat="server">
            <Columns>
                <asp:TemplateColumn><ItemTemplate><input type="checkbox" name="chkItem" value="<%# Eval("ID") %>" /></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# Container.ItemIndex + 1 %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><a href="javascript:void(0)" onclick="f_select(this.parentNode.parentNode)"><%# HttpUtility.HtmlEncode(Eval("Name")) %></a></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# GetReportType(Container.DataItem) %></ItemTemplate></asp:TemplateColumn>
                <kdg:RequireGenerateAttributeColumn DataField="CreateTime" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                <asp:TemplateColumn><ItemTemplate><%# GetReportIssuedStatus(Container.DataItem) %></ItemTemplate></asp:TemplateColumn>
            </Columns>
        </kdg:KDGrid>
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
