<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.VacationList" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>选择要销假的请假</title>
<script type="text/javascript">
function f_select(id) {
    var m = /[?&]ServiceID=([^&]*)/i.exec(window.location.search);
    window.location.href = 'WorkflowForm.aspx?ServiceID=' + (m ? m[1] : '') + '&VacationID=' + id;
}
</script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <kd:KDGrid ID="dgItemList" runat="server">
            <Columns>
                <asp:TemplateColumn HeaderText="选择"><ItemTemplate><a href='javascript:f_select("<%# Eval("ID") %>")'>选择</a></ItemTemplate></asp:TemplateColumn>
                <asp:BoundColumn DataField="EmployeeName" />
                <asp:BoundColumn DataField="VacationType" />
                <asp:BoundColumn DataField="BeginTime" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                <asp:BoundColumn DataField="EndTime" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
            </Columns>
        </kd:KDGrid>
        共 <%= processCounter %> 条
    </form>
    <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
</body>
</html>
