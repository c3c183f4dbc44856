<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.WorkflowExecute.RecruitProcessForm" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>面试流程处理</title></head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <input type="hidden" id="ApplicantId" runat="server" />
        <asp:LinkButton ID="lbnTraceFlowInfo" runat="server">查看面试记录</asp:LinkButton>
        <br />笔试成绩 <asp:TextBox ID="txtExamScore" runat="server" />
        <br />面试结果
        <asp:RadioButtonList ID="rbnValue" runat="server" RepeatDirection="Horizontal">
            <asp:ListItem Value="1" Selected="True">优秀</asp:ListItem>
            <asp:ListItem Value="2">良好</asp:ListItem>
            <asp:ListItem Value="3">一般</asp:ListItem>
            <asp:ListItem Value="4">差</asp:ListItem>
        </asp:RadioButtonList>
        评语 <asp:TextBox ID="txtComment" runat="server" TextMode="MultiLine" />
        <br /><asp:CheckBox ID="ckContinue" runat="server" Checked="true" Text="继续面试" />
        <asp:LinkButton ID="lknSave" runat="server">保存</asp:LinkButton>
        <asp:Literal ID="ltFinishedscript" runat="server" />
        <br /><asp:Label ID="lbHire" runat="server" />
        <asp:LinkButton ID="lbnCanBeHire" runat="server" Visible="false">可以录用</asp:LinkButton>
        <asp:LinkButton ID="lbnNotHire" runat="server" Visible="false">不录用</asp:LinkButton>
        <asp:LinkButton ID="lbnToOtherDept" runat="server" Visible="false">转其它部门</asp:LinkButton>
    </form>
    <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
</body>
</html>
