<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.MessageCenter" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>任务消息中心</title>
<script type="text/javascript">
    // 打开任务前标为已读
    function f_read(id) {
        var x = new XMLHttpRequest();
        x.open("GET", "MessageCenter.aspx?source=read&itemid=" + id, false);
        x.send(null);
    }
    // 标为已读：勾选的各项经f_read标为已读，再回发刷新列表
    function f_readChecked() {
        var boxes = document.getElementsByName("chkItem");
        for (var i = 0; i < boxes.length; i++) { if (boxes[i].checked) { f_read(boxes[i].value); } }
        return true;
    }
    if (document.getElementById && "<%= hdAllowRefresh.Value %>" == "true") {
        window.onfocus = function () { document.getElementById("lbSearch").click(); };
    }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <div class="tabs">
            <a href="MessageCenter.aspx?task=<%= undealtask %>&amp;msg=<%= unreadmsg %>&amp;proxyTask=<%= undealProxyTask %>&amp;proc=<%= runningprocess %>">待处理任务(<span id="undealtask"><%= undealtask %></span>)</a>
            <a href="../MessageCenter_Msg/MessageCenter_Msg.aspx?task=<%= undealtask %>&amp;proxyTask=<%= undealProxyTask %>&amp;proc=<%= runningprocess %>">未读消息(<span id="unreadmsg"><%= unreadmsg %></span>)</a>
            <a href="MessageCenter_Proxy.aspx?task=<%= undealtask %>&amp;msg=<%= unreadmsg %>&amp;proc=<%= runningprocess %>">代理任务(<span id="undealProxyTask"><%= undealProxyTask %></span>)</a>
            <a href="MessageCenter_Proc.aspx?task=<%= undealtask %>&amp;msg=<%= unreadmsg %>&amp;proxyTask=<%= undealProxyTask %>&amp;proc=<%= runningprocess %>">我的流程(<span id="runningprocess"><%= runningprocess %></span>)</a>
        </div>
        <asp:RadioButtonList ID="ReadStatus" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" />
        <asp:CheckBox ID="AllowRefresh" runat="server" AutoPostBack="true" />
        <asp:LinkButton ID="lbRead" runat="server" OnClientClick="return f_readChecked();">标为已读</asp:LinkButton>
        <asp:LinkButton ID="lbSearch" runat="server">刷新</asp:LinkButton>
        <a href="SearchMessage.aspx">查找</a>
        <kd:KDGrid ID="dgItemList" runat="server">
            <Columns>
                <asp:TemplateColumn><ItemTemplate><input type="checkbox" name="chkItem" value="<%# Eval("ID") %>" /></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# SetReadStatus(Eval("IsRead").ToString()) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# SetImportant((int)Eval("Important")) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# SetDealStatus(Eval("IsDeal").ToString()) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn />
                <asp:TemplateColumn><ItemTemplate><%# HttpUtility.HtmlEncode(GetSenderName(Eval("Name"))) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><a href="<%# HttpUtility.HtmlAttributeEncode("../" + Eval("UrlPath") + (Convert.ToString(Eval("UrlPath")).IndexOf('?') < 0 ? "?" : "&") + "msgid=" + Eval("ID")) %>" onclick="f_read('<%# Eval("ID") %>')"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Subject"))) %></a></ItemTemplate></asp:TemplateColumn>
                <asp:BoundColumn DataField="RecDate" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
            </Columns>
        </kd:KDGrid>
        <input type="hidden" id="itemid" runat="server" />
        <input type="hidden" id="hdsql" runat="server" />
        <input type="hidden" id="hdAllowRefresh" runat="server" />
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
