<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter_Msg.MessageCenter_Msg" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>任务消息中心</title></head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <div class="tabs">
            <a href="../MessageCenter/MessageCenter.aspx?task=<%= undealtask %>&amp;msg=<%= unreadmsg %>&amp;proxyTask=<%= undealProxyTask %>&amp;proc=<%= runningprocess %>">待处理任务(<span id="undealtask"><%= undealtask %></span>)</a>
            <a href="MessageCenter_Msg.aspx?task=<%= undealtask %>&amp;proxyTask=<%= undealProxyTask %>&amp;proc=<%= runningprocess %>">未读消息(<span id="unreadmsg"><%= unreadmsg %></span>)</a>
            <a href="../MessageCenter/MessageCenter_Proxy.aspx?task=<%= undealtask %>&amp;msg=<%= unreadmsg %>&amp;proc=<%= runningprocess %>">代理任务(<span id="undealProxyTask"><%= undealProxyTask %></span>)</a>
            <a href="../MessageCenter/MessageCenter_Proc.aspx?task=<%= undealtask %>&amp;msg=<%= unreadmsg %>&amp;proxyTask=<%= undealProxyTask %>&amp;proc=<%= runningprocess %>">我的流程(<span id="runningprocess"><%= runningprocess %></span>)</a>
        </div>
        <asp:RadioButtonList ID="ReadStatus" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" />
        <asp:CheckBox ID="AllowRefresh" runat="server" AutoPostBack="true" />
        <asp:LinkButton ID="lbDelete" runat="server">删除</asp:LinkButton>
        <asp:LinkButton ID="lbSearch" runat="server">刷新</asp:LinkButton>
        <kd:KDGrid ID="dgItemList" runat="server">
            <Columns>
                <asp:TemplateColumn><ItemTemplate><input type="radio" name="rdItem" value="<%# Eval("ID") %>" onclick="document.getElementById('itemid').value = this.value" /></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# SetReadStatus(Eval("IsRead").ToString()) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# SetImportant(Convert.ToInt32(Eval("Important"))) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn />
                <asp:TemplateColumn><ItemTemplate><%# HttpUtility.HtmlEncode(GetSenderName(Eval("Name"))) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><a href="../MessageCenter/MyMessage.aspx?msgID=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Subject"))) %></a></ItemTemplate></asp:TemplateColumn>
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
