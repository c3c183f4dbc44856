<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.PreviseMain" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>事务预警</title></head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <kd:KDGrid ID="dgItemList" runat="server" DisplayIndexColumn="true">
            <Columns>
                <asp:BoundColumn DataField="ID" Visible="false" />
                <asp:HyperLinkColumn DataTextField="Name" DataNavigateUrlField="ID" DataNavigateUrlFormatString="PreviseRuleList.aspx?IsShowTool=true&amp;ProjectID={0}" />
            </Columns>
        </kd:KDGrid>
    </form>
</body>
</html>
