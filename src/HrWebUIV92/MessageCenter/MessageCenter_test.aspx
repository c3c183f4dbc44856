<%@ Page Language="C#" Inherits="HrWebUIV92.MessageCenter.MessageCenter_test" %>
<%@ Register TagPrefix="kdg" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>消息中心测试</title></head>
<body>
    <form id="form1" runat="server">
        <div>任务 <%= totaltask %>（未处理 <%= undealtask %>），消息 <%= totalmsg %>（未读 <%= unreadmsg %>）</div>
        <asp:RadioButtonList ID="ReadStatus" runat="server" AutoPostBack="true" RepeatDirection="Horizontal">
            <asp:ListItem Value="9">全部</asp:ListItem>
            <asp:ListItem Value="0" Selected="True">未处理</asp:ListItem>
            <asp:ListItem Value="1">已处理</asp:ListItem>
        </asp:RadioButtonList>
        <input type="hidden" id="itemid" runat="server" />
        <input type="hidden" id="hdsql" runat="server" />
        <asp:LinkButton ID="lbRead" runat="server" Text="标为已读" />
        <asp:LinkButton ID="lbSearch" runat="server" Text="查询" />
        <kdg:KDGrid ID="dgItemList" runat="server">
            <Columns>
                <asp:TemplateColumn HeaderText="阅读"><ItemTemplate><%# SetReadStatus(Eval("IsRead").ToString()) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="处理"><ItemTemplate><%# SetDealStatus(Eval("IsDeal").ToString()) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="发送人"><ItemTemplate><%# GetSenderName(Eval("Name").ToString()) %></ItemTemplate></asp:TemplateColumn>
                <asp:BoundColumn DataField="Subject" HeaderText="主题" />
                <asp:BoundColumn DataField="RecDate" HeaderText="接收时间" />
            </Columns>
        </kdg:KDGrid>
    </form>
</body>
</html>
