<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.Myk3SysFunctionList" %>
<%@ Register TagPrefix="kdg" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>系统预设常用功能</title></head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <kdg:KDGrid ID="dgItemList" runat="server" DataKeyField="FFunctionID">
            <Columns>
                <asp:BoundColumn DataField="FFunctionID" HeaderText="功能号" />
                <asp:BoundColumn DataField="FSubSystem" />
                <asp:BoundColumn DataField="FName" />
                <asp:BoundColumn DataField="FCode" />
            </Columns>
        </kdg:KDGrid>
    </form>
</body>
</html>
