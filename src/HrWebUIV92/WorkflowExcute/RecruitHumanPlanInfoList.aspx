<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.WorkflowExcute.RecruitHumanPlanInfoList" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>人力规划审批记录</title>
<script type="text/javascript">
function f_filter() { window.open('ProcessInstanceFilter.aspx', 'filter', 'width=560,height=380'); }
function f_filterReturned(ret) { document.getElementById('hdFilter').value = ret['sqlstring']; document.forms[0].submit(); }
function f_view(id) { window.open('ProcessInstanceViewer.aspx?ProcessInstanceId=' + id); }
function f_switch(page) { if (page != '') window.location.href = page; }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:DropDownList ID="ddlServcieList" runat="server" onchange="f_switch(this.value)">
            <asp:ListItem Value="RecruitHumanPlanInfoList.aspx" Selected="True">人力规划审批</asp:ListItem>
            <asp:ListItem Value="RecruitPlanInfoList.aspx">招聘计划审批</asp:ListItem>
            <asp:ListItem Value="RecruitTemporaryInfoList.aspx">临时用工申请审批</asp:ListItem>
            <asp:ListItem Value="RecruitEmploymentInfoList.aspx">招聘录用审批</asp:ListItem>
        </asp:DropDownList>
        <input type="button" value="筛选" onclick="f_filter()" />
        <input type="hidden" id="hdFilter" runat="server" />
        <kd:KDGrid ID="dgItemList" runat="server" AllowPaging="true" PageSize="20">
            <Columns>
                <asp:TemplateColumn HeaderText="查看"><ItemTemplate><a href='javascript:f_view("<%# HttpUtility.HtmlEncode(Eval("ID")) %>")'>查看</a></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# HttpUtility.HtmlEncode(ShowName(((System.Data.DataRowView)Container.DataItem).Row)) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# HttpUtility.HtmlEncode(ShowPosition(((System.Data.DataRowView)Container.DataItem).Row)) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# HttpUtility.HtmlEncode(Eval("Name")) %> <%# HttpUtility.HtmlEncode(ShowType(Eval("PlanType") as int? ?? -1)) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# HttpUtility.HtmlEncode(ShowDate(((System.Data.DataRowView)Container.DataItem).Row)) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# ShowActors(Eval("ID").ToString()) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# HttpUtility.HtmlEncode(Eval("Status")) %></ItemTemplate></asp:TemplateColumn>
            </Columns>
        </kd:KDGrid>
    </form>
</body>
</html>
