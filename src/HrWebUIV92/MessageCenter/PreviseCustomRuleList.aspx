<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.PreviseCustomRuleList" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<%@ Register TagPrefix="kde" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>自定义预警规则</title>
<script type="text/javascript">
    var itemNumber = "<%= HttpUtility.JavaScriptStringEncode(FNumber) %>";
    // 表格grid中选中的规则（第一列的复选框）
    function f_selected(grid) {
        var boxes = document.getElementsByName("sel_" + grid), s = [];
        for (var i = 0; i < boxes.length; i++) { if (boxes[i].checked) { s.push(boxes[i]); } }
        return s;
    }
    function f_one(grid) {
        var s = f_selected(grid);
        if (s.length != 1) { alert("请选择一条预警规则。"); return null; }
        return s[0];
    }
    function f_open(url) { window.open(url, "_blank", "width=760,height=600"); }
    function f_add() {
        if (itemNumber == "") { alert("请先在左边选择自定义预警类别。"); return; }
        f_open("PreviseCustomCreateRule.aspx?Mode=add&FNumber=" + encodeURIComponent(itemNumber));
    }
    function f_edit(grid, mode) {
        var b = f_one(grid); if (!b) { return; }
        f_open("PreviseCustomCreateRule.aspx?Mode=" + mode + "&PreviseRuleID=" + b.value + "&SchemaId=" + b.parentNode.parentNode.getAttribute("schemaId"));
    }
    function f_modify(grid) { f_edit(grid, "edit"); }
    function f_copy(grid) { f_edit(grid, "copy"); }
    function f_del(grid) {
        var s = f_selected(grid), ids = [];
        if (s.length == 0) { alert("请选择预警规则。"); return; }
        for (var i = 0; i < s.length; i++) { ids.push(s[i].value); }
        f_open("PreviseRuleDrop.aspx?source=previsecustomrule&DeleteItemsID=" + ids.join(","));
    }
    function f_setRecObject(grid) {
        var b = f_one(grid); if (!b) { return; }
        f_open("CreatePresiveCustomOwner.aspx?ruleId=" + b.value);
    }
    function f_test(grid) {
        var b = f_one(grid); if (!b) { return; }
        var x = new XMLHttpRequest();
        x.open("GET", "ClientGetData.aspx?source=testPrevise&jobID=" + b.parentNode.parentNode.getAttribute("job_id"), false);
        x.send(null);
        var r = x.responseText;
        alert(r == "1" ? "测试成功，预警消息已发出。" : r == "2" ? "规则还没有到开始日期，不能测试。" : r == "3" ? "规则的任务已执行或不存在，请刷新后再试。" : r);
        document.getElementById("lbRefresh").click();
    }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <div class="toolbar"><a href="javascript:f_add()">新增预警规则</a> <asp:LinkButton ID="lbRefresh" runat="server">刷新</asp:LinkButton></div>
        <input type="hidden" id="hdjobid" runat="server" />
        <kde:KDContainer ID="KDContainer1" runat="server">
            <kd:KDGrid ID="dgItemList" runat="server">
                <Columns>
                    <asp:TemplateColumn><ItemTemplate><input type="checkbox" name="sel_dgItemList" value="<%# Eval("ID") %>" /></ItemTemplate></asp:TemplateColumn>
                    <asp:BoundColumn DataField="Name" />
                    <asp:TemplateColumn><ItemTemplate><%# GetIsSendPartyName(Eval("IsSendParty")) %></ItemTemplate></asp:TemplateColumn>
                    <asp:TemplateColumn><ItemTemplate><%# GetIntValue(Eval("AheadOfNum")) %></ItemTemplate></asp:TemplateColumn>
                    <asp:TemplateColumn><ItemTemplate><%# GetPreviseUnit(Eval("AheadPreviseUnit")) %></ItemTemplate></asp:TemplateColumn>
                    <asp:BoundColumn DataField="StatisticFrequency" />
                    <asp:TemplateColumn><ItemTemplate><%# GetPreviseUnit(Eval("FreqPreviseUnit")) %></ItemTemplate></asp:TemplateColumn>
                    <asp:BoundColumn DataField="FieldValue" />
                    <asp:BoundColumn DataField="TableName" />
                    <asp:BoundColumn DataField="FieldName" />
                    <asp:BoundColumn DataField="TypeName" />
                    <asp:BoundColumn DataField="StartDateTime" DataFormatString="{0:yyyy-MM-dd}" />
                </Columns>
            </kd:KDGrid>
        </kde:KDContainer>
        <kde:KDContainer ID="KDContainer2" runat="server">
            <kd:KDGrid ID="dgItemList1" runat="server">
                <Columns>
                    <asp:TemplateColumn><ItemTemplate><input type="checkbox" name="sel_dgItemList1" value="<%# Eval("ID") %>" /></ItemTemplate></asp:TemplateColumn>
                    <asp:BoundColumn DataField="Name" />
                    <asp:TemplateColumn><ItemTemplate><%# GetIsSendPartyName(Eval("IsSendParty")) %></ItemTemplate></asp:TemplateColumn>
                    <asp:BoundColumn DataField="StatisticFrequency" />
                    <asp:TemplateColumn><ItemTemplate><%# GetPreviseUnit(Eval("FreqPreviseUnit")) %></ItemTemplate></asp:TemplateColumn>
                    <asp:BoundColumn DataField="StartDateTime" DataFormatString="{0:yyyy-MM-dd}" />
                    <asp:BoundColumn DataField="TableName" />
                    <asp:BoundColumn DataField="FieldName" />
                    <asp:BoundColumn DataField="linkType" />
                    <asp:BoundColumn DataField="FieldValue" />
                    <asp:TemplateColumn><ItemTemplate><%# GetIntValue(Eval("AheadOfNum")) %></ItemTemplate></asp:TemplateColumn>
                    <asp:BoundColumn DataField="TypeName" />
                </Columns>
            </kd:KDGrid>
        </kde:KDContainer>
    </form>
</body>
</html>
