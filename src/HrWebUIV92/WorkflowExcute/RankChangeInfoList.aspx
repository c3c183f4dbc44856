<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.WorkflowExcute.RankChangeInfoList" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>职级变动审批记录</title>
<script type="text/javascript">
function f_filter() { window.open('ProcessInstanceFilter.aspx', 'filter', 'width=560,height=380'); }
function f_filterReturned(ret) { document.getElementById('hdFilter').value = ret['sqlstring']; document.forms[0].submit(); }
function f_view(id) { window.open('ProcessInstanceViewer.aspx?ProcessInstanceId=' + id); }
</script>
</head>
<body>
    <form id="form1" runat="server">
        业务 <asp:DropDownList ID="ddlServcieList" runat="server" AutoPostBack="true" />
        <input type="button" value="筛选" onclick="f_filter()" />
        <input type="hidden" id="hdFilter" runat="server" />
        <kd:KDGrid ID="dgItemList" runat="server" AllowPaging="true" PageSize="20">
            <Columns>
                <asp:TemplateColumn HeaderText="查看"><ItemTemplate><a href='javascript:f_view("<%# HttpUtility.HtmlEncode(Eval("ID")) %>")'>查看</a></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# HttpUtility.HtmlEncode(Eval("emplyeename")) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# HttpUtility.HtmlEncode(Eval("orgunitname")) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# HttpUtility.HtmlEncode(Eval("positionname")) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# HttpUtility.HtmlEncode(Eval("RankChangeType")) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# HttpUtility.HtmlEncode(Eval("Reason")) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# HttpUtility.HtmlEncode(Eval("ValidDate")) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# HttpUtility.HtmlEncode(Eval("ApplicationDate")) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# HttpUtility.HtmlEncode(Eval("SynPaDate")) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# Eval("Actors") %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# HttpUtility.HtmlEncode(Eval("Status")) %></ItemTemplate></asp:TemplateColumn>
            </Columns>
        </kd:KDGrid>
    </form>
</body>
</html>
