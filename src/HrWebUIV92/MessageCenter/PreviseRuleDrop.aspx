<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.PreviseRuleDrop" %>
<%@ Register TagPrefix="uc1" TagName="DeleteDialogBox" Src="../UserControls/DeleteDialogBox.ascx" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>删除预警规则</title></head>
<body>
    <form id="form1" runat="server">
        <uc1:DeleteDialogBox ID="deleteDialogBox1" runat="server" />
    </form>
</body>
</html>
