<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.WorkflowExcute.TrainOuterInfoList" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>个人外出培训审批记录</title>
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
            <asp:ListItem Value="TrainLayoutInfoList.aspx">培训规划审批</asp:ListItem>
            <asp:ListItem Value="TrainPlanInfoList.aspx">培训活动审批</asp:ListItem>
            <asp:ListItem Value="TrainOuterInfoList.aspx" Selected="True">个人外出培训审批</asp:ListItem>
        </asp:DropDownList>
        <input type="button" value="筛选" onclick="f_filter()" />
        <input type="hidden" id="hdFilter" runat="server" />
        <kd:KDGrid ID="dgItemList" runat="server" AllowPaging="true" PageSize="20">
            <Columns>
                <asp:TemplateColumn HeaderText="查看"><ItemTemplate><a href='javascript:f_view("<%# HttpUtility.HtmlEncode(Eval("ID")) %>")'>查看</a></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# HttpUtility.HtmlEncode(Eval("EmployeeName")) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# HttpUtility.HtmlEncode(Eval("PositionName")) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# HttpUtility.HtmlEncode(Eval("CreationTime", "{0:yyyy-MM-dd}")) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# ShowActors(Eval("ID").ToString()) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# HttpUtility.HtmlEncode(Eval("Status")) %></ItemTemplate></asp:TemplateColumn>
            </Columns>
        </kd:KDGrid>
    </form>
</body>
</html>
