<%@ Control Language="C#" Inherits="WebUI.DataGridTemplate" %>
<asp:DataGrid ID="dgItemList" runat="server" AllowSorting="true" />
<div>
    共 <asp:Literal ID="ltItemCount" runat="server" /> 条，第 <asp:Literal ID="ltPageIndex" runat="server" />/<asp:Literal ID="ltPageCount" runat="server" /> 页
    <asp:LinkButton ID="lbFirstPage" runat="server" Text="首页" />
    <asp:LinkButton ID="lbPrePage" runat="server" Text="上一页" />
    <asp:LinkButton ID="lbNextPage" runat="server" Text="下一页" />
    <asp:LinkButton ID="lbEndPage" runat="server" Text="末页" />
    <asp:LinkButton ID="lbRefresh" runat="server" Text="刷新" />
    每页 <asp:TextBox ID="txtPageSize" runat="server" AutoPostBack="true" Columns="3" /> 条
    转到 <asp:TextBox ID="txtPageIndex" runat="server" Columns="3" /> 页 <asp:ImageButton ID="btGoToPage" runat="server" AlternateText="转到" />
    最多返回 <asp:TextBox ID="txtMaxiReturn" runat="server" AutoPostBack="true" Columns="4" /> 条
</div>
