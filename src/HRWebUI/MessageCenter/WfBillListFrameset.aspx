<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.MessageCenter.WfBillListFrameset" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>未提交流程列表</title></head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <iframe name="frmBillList" src="<%= BillListUrl %>" style="width:100%;height:600px" frameborder="0"></iframe>
    </form>
</body>
</html>
