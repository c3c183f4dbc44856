<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.MyMessage" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>查看消息</title>
<script type="text/javascript">
    // 预警消息的表格中各行的链接：有权限时打开后续处理的页面
    var rangeCode = "<%= RangeCode %>";
    function f_followUp(url, allowed) {
        if (allowed) { window.open(url); } else { alert("您没有权限处理该业务！"); }
    }
    function f_TempTransfer_tableClick() { f_followUp("TransferinList.aspx", <%= (IsHumanAffairRight || IsWorkflowRight).ToString().ToLower() %>); }
    function f_retire_tableClick() { f_followUp("../WorkflowExcute/RetireInfoList.aspx", <%= (IsHumanAffairRight || IsWorkflowRight).ToString().ToLower() %>); }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>发件人</td><td><asp:Label ID="lbSender" runat="server" /></td></tr>
            <tr><td>接收时间</td><td><asp:Label ID="lbDate" runat="server" /></td></tr>
            <tr><td>主题</td><td><asp:Label ID="lbSubject" runat="server" /></td></tr>
        </table>
        <div id="messageBody"><asp:Literal ID="messageBody" runat="server" /></div>
        <div class="followup">
        <% if (IsContractPrevise) { %>
            <input type="button" id="btnContract" value="处理到期合同" <%= IsContractRight ? "" : "disabled=\"disabled\"" %> onclick="f_followUp('../Report/HRpactTermRemind.aspx', true)" />
        <% } %>
        <% if ((IsTransferIn || IsRetire) && (IsInWorkFlow || IsInBoth)) { %>
            <input type="button" id="btnWorkflow" value="发起流程" <%= IsWorkflowRight ? "" : "disabled=\"disabled\"" %> onclick="f_followUp('EmployeeAssistant.aspx', true)" />
        <% } %>
        <% if ((IsTransferIn || IsRetire) && !IsInWorkFlow) { %>
            <input type="button" id="btnHumanAffair" value="<%= IsTransferIn ? "办理调入" : "办理离退休" %>" <%= IsHumanAffairRight ? "" : "disabled=\"disabled\"" %> onclick="<%= IsTransferIn ? "f_TempTransfer_tableClick()" : "f_retire_tableClick()" %>" />
        <% } %>
        </div>
        <kd:KDGrid ID="dgItemList" runat="server">
            <Columns>
                <asp:TemplateColumn />
                <asp:TemplateColumn><ItemTemplate><%# ShowDownloadLink(Eval("FID")) %></ItemTemplate></asp:TemplateColumn>
                <asp:BoundColumn DataField="FFileName" />
                <asp:TemplateColumn><ItemTemplate><%# ShowFileSize(Eval("FFileSize")) %></ItemTemplate></asp:TemplateColumn>
                <asp:BoundColumn DataField="FUploadDate" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
            </Columns>
        </kd:KDGrid>
        <iframe name="frmDownload" id="frmDownload" style="display:none"></iframe>
        <input type="hidden" id="hdFlag" runat="server" />
        <asp:TextBox ID="txtPageSize" runat="server" style="display:none" />
        <asp:TextBox ID="txtPageIndex" runat="server" style="display:none" />
    </form>
</body>
</html>
