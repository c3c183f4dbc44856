<%@ Page Language="C#" Inherits="HrWebUIV92.Public._Default" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>我的工作台</title></head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyFrame1" runat="server" text="我的工作台" />
        <h3>收件箱（新消息 <asp:Literal ID="Literal1" runat="server" />）</h3>
        <asp:HyperLink ID="hplNum" runat="server" NavigateUrl="../MessageCenter/MessageCenter.aspx">序号</asp:HyperLink>
        <asp:HyperLink ID="hplSender" runat="server">发送人</asp:HyperLink>
        <asp:HyperLink ID="hplSubject" runat="server">主题</asp:HyperLink>
        <asp:HyperLink ID="hplReceiveTime" runat="server">接收时间</asp:HyperLink>
        <asp:DataGrid ID="dgItemList" runat="server" AutoGenerateColumns="false">
            <Columns>
                <asp:BoundColumn DataField="SenderName" HeaderText="发送人" />
                <asp:BoundColumn DataField="Subject" HeaderText="主题" />
            </Columns>
        </asp:DataGrid>
        共 <asp:Literal ID="ltNewMessage" runat="server" /> 条
        <h3>任务夹（新任务 <asp:Literal ID="Literal2" runat="server" />）</h3>
        <asp:DataGrid ID="dgTaskItemList" runat="server" AutoGenerateColumns="false">
            <Columns>
                <asp:BoundColumn DataField="SenderName" HeaderText="发送人" />
                <asp:BoundColumn DataField="Subject" HeaderText="主题" />
            </Columns>
        </asp:DataGrid>
        共 <asp:Literal ID="ltNewTask" runat="server" /> 条
        <asp:TextBox ID="txtPageSize" runat="server" style="display:none" />
        <asp:TextBox ID="txtPageIndex" runat="server" style="display:none" />
    </form>
</body>
</html>
