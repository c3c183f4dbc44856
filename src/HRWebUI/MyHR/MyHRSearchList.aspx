<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUI.MyHR.MyHRSearchList" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<%@ Register TagPrefix="kdg" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title><%= _title %></title></head>
<body>
    <form id="form1" runat="server">
        <h3><%= _title %></h3>
        <kdg:KDGrid ID="dgItemList" runat="server">
            <Columns>
                <asp:TemplateColumn><ItemTemplate><input type="checkbox" name="chkItem" /></ItemTemplate></asp:TemplateColumn>
            </Columns>
        </kdg:KDGrid>
        <asp:Literal ID="ltgotopage" runat="server" />
        <kd:KDErpButton ID="imgBtnSure" runat="server" OnClientClick="window.close(); return false;" />
        <kd:KDErpButton ID="imgBtnCancel" runat="server" OnClientClick="window.close(); return false;" />
    </form>
</body>
</html>
