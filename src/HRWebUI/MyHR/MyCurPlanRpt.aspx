<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.MyHR.MyCurPlanRpt" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>工作计划</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Literal ID="ltscript" runat="server" />
        <table id="tblBaseInfo"><%= _baseInfoHtml %></table>
        <h4 id="curPlanTitle"><%= _curPlanTitle %></h4>
        <table id="tblCurPlan"><%= _curPlanHtml %></table>
        <h4 id="lastPlanTitle"><%= _lastPlanTitle %></h4>
        <table id="tblLastPlan"><%= _lastPlanHtml %></table>
    </form>
</body>
</html>
