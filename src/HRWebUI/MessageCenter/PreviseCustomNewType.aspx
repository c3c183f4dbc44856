<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.MessageCenter.PreviseCustomNewType" %>
<%@ Register TagPrefix="kde" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>自定义预警类别</title>
<script type="text/javascript">var m_dictReturn = false;</script>
</head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>代码</td><td><kde:KDTextBox ID="txtTypeNumber" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtTypeNumber" EnableClientScript="false" /></td></tr>
            <tr><td>名称</td><td><kde:KDTextBox ID="txtTypeName" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtTypeName" EnableClientScript="false" /></td></tr>
            <tr><td>说明</td><td><kde:KDTextBox ID="txtDesc" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
        </table>
        <asp:CheckBox ID="inputRepeat" runat="server" />
        <asp:Label ID="SuccessMsg" runat="server" />
        <input type="hidden" id="ParentNumber" runat="server" /><input type="hidden" id="oldNumber" runat="server" /><input type="hidden" id="oldName" runat="server" />
        <kde:KDErpButton ID="btnSave" runat="server" OnClientClick="__doPostBack('lbsubmit',''); return false;" />
        <kde:KDErpButton ID="btnCancel" runat="server" OnClientClick="window.close(); return false;" />
        <asp:LinkButton ID="lbsubmit" runat="server" />
        <script type="text/javascript"><asp:Literal ID="lbscript" runat="server" /></script>
    </form>
</body>
</html>
