<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.Inbox" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>收件箱</title></head>
<body>
    <form id="form1" runat="server">
        <kd:KDGrid ID="dgItemList" runat="server">
            <Columns>
                <asp:BoundColumn DataField="SenderName" HeaderText="发件人" />
                <asp:HyperLinkColumn DataTextField="Subject" HeaderText="主题" DataNavigateUrlField="ID" DataNavigateUrlFormatString="MyMessage.aspx?msgID={0}" />
                <asp:BoundColumn DataField="RecDate" HeaderText="接收时间" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
            </Columns>
        </kd:KDGrid>
    </form>
</body>
</html>
