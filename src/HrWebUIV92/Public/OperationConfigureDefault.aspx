<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.OperationConfigureDefault" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>权限设置列表</title></head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <table style="width:100%"><tr>
            <td style="width:220px;vertical-align:top"><kd:KDTreeView ID="kdTreeview" runat="server" ExpandLevel="1" /></td>
            <td style="vertical-align:top"><iframe name="frmright" style="width:100%;height:500px" frameborder="0"></iframe></td>
        </tr></table>
    </form>
</body>
</html>
