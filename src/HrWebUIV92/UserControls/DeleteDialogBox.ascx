<%@ Control Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.UserControls.DeleteDialogBox" %>
<div class="deletedialog">
    <p><asp:Literal ID="ltQuestionInfo" runat="server" /></p>
    <p><asp:Literal ID="ltDeleteItemInfo" runat="server" /></p>
    <asp:Button ID="btnDelete" runat="server" Text="删除" />
    <input type="button" value="取消" onclick="window.close();" />
    <asp:Literal ID="ltscript" runat="server" />
</div>
