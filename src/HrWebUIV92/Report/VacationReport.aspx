<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.VacationReport" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>请假审批报表</title>
    <style type="text/css">table td { padding: 2px 6px; } ol { margin: 0; padding-left: 1.5em; }</style>
</head>
<body>
    <form id="form1" runat="server">
        <kd:KDGrid ID="dgItemList" runat="server">
            <Columns>
                <asp:TemplateColumn HeaderText="请假类别"><ItemTemplate><%# Eval("VacationType") %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="开始时间"><ItemTemplate><%# Eval("BeginTime") %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="结束时间"><ItemTemplate><%# Eval("EndTime") %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="天数"><ItemTemplate><%# ShowDate(((System.Data.DataRowView)Container.DataItem).Row) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="审批状态"><ItemTemplate><%# ShowStatus(Eval("ProcessInsID")) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="审批人"><ItemTemplate><%# ShowActors(Eval("ProcessInsID")) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="发起人"><ItemTemplate><%# ShowStartor(Kingdee.ERP.HRMS.Base.Workflow.ProcessInstanceFactory.Instance.GetProcessInstance(new Guid(Eval("ProcessInsID").ToString()))) %></ItemTemplate></asp:TemplateColumn>
            </Columns>
        </kd:KDGrid>
    </form>
</body>
</html>
