<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Report.MyCCWebSiteList" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<%@ Register TagPrefix="kdg" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>集团用户查询</title></head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <kdg:KDGrid ID="dgItemList" runat="server">
            <Columns>
                <asp:TemplateColumn>
                    <ItemTemplate><a href="<%# Eval("FURL") %>" target="_blank">进入</a></ItemTemplate>
                </asp:TemplateColumn>
                <asp:BoundColumn DataField="FName" />
                <asp:BoundColumn DataField="FRemark" />
            </Columns>
        </kdg:KDGrid>
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
