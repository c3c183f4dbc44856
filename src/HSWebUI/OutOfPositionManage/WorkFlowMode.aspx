<%@ Page Language="C#" AutoEventWireup="false" Inherits="HSWebUI.OutOfPositionManage.WorkFlowMode" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>人事事务或工作流</title></head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <asp:RadioButton ID="rdbHuman" runat="server" GroupName="mode" Text="人事事务" Checked="true" />
        <asp:RadioButton ID="rdbWorkflow" runat="server" GroupName="mode" Text="工作流" />
        <asp:LinkButton ID="lbChose" runat="server" Text="确定" />
    </form>
    <script type="text/javascript">
    var IsWorkflow = <%= IsWorkflow %>;
    window.returnValue = IsWorkflow;
    </script>
</body>
</html>
