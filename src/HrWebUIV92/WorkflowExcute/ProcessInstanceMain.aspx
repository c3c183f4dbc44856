<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.WorkflowExcute.ProcessInstanceMain" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>工作流程审批查看</title>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
    </form>
    <iframe id="frmMain" name="frmMain" src="BizMainInfoList.aspx" style="width:100%;height:620px" frameborder="0"></iframe>
</body>
</html>
