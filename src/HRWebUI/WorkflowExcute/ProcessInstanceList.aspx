<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.WorkflowExcute.ProcessInstanceList" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>流程实例</title></head>
<body>
    <form id="form1" runat="server">
        <kd:KDGrid ID="dgItemList" runat="server" AllowPaging="true" PageSize="20">
            <Columns>
                <asp:HyperLinkColumn Text="查看" DataNavigateUrlField="Id" DataNavigateUrlFormatString="ProcessInstanceViewer.aspx?ProcessInstanceId={0}" />
                <asp:BoundColumn DataField="InitiatorName" />
                <asp:BoundColumn DataField="StateName" />
                <asp:BoundColumn DataField="CreationTime" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
            </Columns>
        </kd:KDGrid>
    </form>
</body>
</html>
