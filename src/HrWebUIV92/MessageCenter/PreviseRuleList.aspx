<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.PreviseRuleList" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>预警规则</title>
<script type="text/javascript">
    var projectId = "<%= _projectId %>", agePrevise = "<%= IsRetirePrevise ? "&agePrevise=true" : "" %>";
    // 选中的规则（第一列的复选框）与其行
    function f_selected() {
        var boxes = document.getElementsByName("sel"), ids = [];
        for (var i = 0; i < boxes.length; i++) { if (boxes[i].checked) { ids.push(boxes[i]); } }
        return ids;
    }
    function f_one() {
        var s = f_selected();
        if (s.length != 1) { alert("请选择一条预警规则。"); return null; }
        return s[0];
    }
    function f_open(url) { window.open(url, "_blank", "width=760,height=560"); }
    function f_add() { f_open("PreviseRuleCreate1.aspx?Mode=add&ProjectID=" + projectId + agePrevise); }
    function f_edit(mode) {
        var b = f_one(); if (!b) { return; }
        var row = b.parentNode.parentNode;
        f_open("PreviseRuleCreate1.aspx?Mode=" + mode + "&ProjectID=" + projectId + agePrevise + "&PreviseRuleID=" + b.value + "&SchemaId=" + row.getAttribute("schemaId"));
    }
    function f_del() {
        var s = f_selected(), ids = [];
        if (s.length == 0) { alert("请选择预警规则。"); return; }
        for (var i = 0; i < s.length; i++) { ids.push(s[i].value); }
        f_open("PreviseRuleDrop.aspx?DeleteItemsID=" + ids.join(","));
    }
    function f_test() {
        var b = f_one(); if (!b) { return; }
        var x = new XMLHttpRequest();
        x.open("GET", "ClientGetData.aspx?source=testPrevise&jobID=" + b.parentNode.parentNode.getAttribute("jobid"), false);
        x.send(null);
        var r = x.responseText;
        alert(r == "1" ? "测试成功，预警消息已发出。" : r == "2" ? "规则还没有到开始日期，不能测试。" : r == "3" ? "规则的任务已执行或不存在，请刷新后再试。" : r);
        location.reload();
    }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <h3><%= RuleName %></h3>
        <% if (IsShowTool) { %>
        <div class="toolbar">
            <a href="javascript:f_add()">新增</a> <a href="javascript:f_edit('edit')">修改</a> <a href="javascript:f_edit('copy')">复制</a>
            <a href="javascript:f_del()">删除</a> <a href="javascript:f_test()">测试</a> <a href="javascript:location.reload()">刷新</a>
        </div>
        <% } %>
        <input type="hidden" id="hdjobid" runat="server" />
        <kd:KDGrid ID="dgItemList" runat="server">
            <Columns>
                <asp:TemplateColumn><ItemTemplate><input type="checkbox" name="sel" value="<%# Eval("ID") %>" /></ItemTemplate></asp:TemplateColumn>
                <asp:BoundColumn DataField="Name" />
                <asp:TemplateColumn><ItemTemplate><%# (bool)Eval("IsSendParty") ? "是" : "否" %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# GetIntValue(Eval("AheadOfNum")) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# GetPreviseUnit(Eval("AheadPreviseUnit")) %></ItemTemplate></asp:TemplateColumn>
                <asp:BoundColumn DataField="StatisticFrequency" />
                <asp:TemplateColumn><ItemTemplate><%# GetPreviseUnit(Eval("FreqPreviseUnit")) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# IsRetirePrevise && !(bool)Eval("IsWorkFlow") ? Eval("RetirePreviseAge").ToString() : "" %></ItemTemplate></asp:TemplateColumn>
                <asp:BoundColumn DataField="StartDateTime" DataFormatString="{0:yyyy-MM-dd}" />
            </Columns>
        </kd:KDGrid>
    </form>
</body>
</html>
