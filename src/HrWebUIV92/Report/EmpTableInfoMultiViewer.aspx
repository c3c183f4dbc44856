<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.EmpTableInfoMultiViewer" %>
<%@ Register TagPrefix="hr" Namespace="Kingdee.ERP.HRMS.WebControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>员工信息</title></head>
<body>
    <form id="form1" runat="server">
        <hr:OrganizationalMultiViewerControl ID="multiviewer" runat="server" />
    </form>
</body>
</html>
