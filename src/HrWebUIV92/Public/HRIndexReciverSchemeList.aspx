<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.HRIndexReciverSchemeList" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>授予的指标</title></head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="emid" runat="server" />
        <kd:KDGrid ID="dgItemList" runat="server">
            <Columns>
                <asp:BoundColumn DataField="Code" HeaderText="代码" />
                <asp:BoundColumn DataField="Name" HeaderText="指标" />
                <asp:BoundColumn DataField="StaticStartTime" HeaderText="统计开始" DataFormatString="{0:yyyy-MM-dd}" />
                <asp:BoundColumn DataField="StaticEndTime" HeaderText="统计结束" DataFormatString="{0:yyyy-MM-dd}" />
            </Columns>
        </kd:KDGrid>
    </form>
</body>
</html>
