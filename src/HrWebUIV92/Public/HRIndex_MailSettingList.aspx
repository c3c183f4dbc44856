<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.HRIndex_MailSettingList" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>邮件方案设置</title>
<script type="text/javascript">
    function f_select(box) { document.getElementById("id").value = box.value; }
    function f_open(url) { window.open(url, "_blank", "width=760,height=600"); }
    function f_add() { f_open("HRIndex_MainSettingEdit.aspx?schemeid="); }
    function f_edit() {
        var id = document.getElementById("id").value;
        if (id == "") { alert("请选择邮件方案。"); return; }
        f_open("HRIndex_MainSettingEdit.aspx?schemeid=" + id);
    }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <div class="toolbar">
            <a href="javascript:f_add()">新增</a> <a href="javascript:f_edit()">修改</a>
            <asp:LinkButton ID="LinkDelete" runat="server">删除</asp:LinkButton>
            <asp:LinkButton ID="LinkStart" runat="server">启动</asp:LinkButton>
            <asp:LinkButton ID="LinkStop" runat="server">停止</asp:LinkButton>
            <asp:LinkButton ID="LinkSendNow" runat="server">立即发送</asp:LinkButton>
        </div>
        <input type="hidden" id="id" runat="server" /><input type="hidden" id="selectedids" runat="server" />
        <kd:KDGrid ID="KDGrid1" runat="server">
            <Columns>
                <asp:TemplateColumn><ItemTemplate><input type="radio" name="sel" value="<%# Eval("ID") %>" onclick="f_select(this)" /></ItemTemplate></asp:TemplateColumn>
                <asp:BoundColumn DataField="SchemeName" />
                <asp:BoundColumn DataField="CreateDate" DataFormatString="{0:yyyy-MM-dd}" />
                <asp:TemplateColumn><ItemTemplate><%# GetStatusName(Eval("Status")) %></ItemTemplate></asp:TemplateColumn>
            </Columns>
        </kd:KDGrid>
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
