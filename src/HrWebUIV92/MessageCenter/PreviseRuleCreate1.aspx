<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.PreviseRuleCreate1" %>
<%@ Register TagPrefix="kde" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>预警规则</title>
<script type="text/javascript">
    // 文本框中的内容写入同名的隐藏域（选择的ID以~分隔，机构范围的编码以逗号分隔）
    function f_sync(from, to) { document.getElementById(to).value = document.getElementById(from).value; }
    function f_condition() {
        window.open("PreviseAdvSearch.aspx?PreviseProjectID=<%= ProjectId %>&SchemaId=" + document.getElementById("hdSchemaID").value, "_blank", "width=700,height=500");
    }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <kde:KDTabStrip ID="tbsSelect" runat="server">
            <kde:KDTabItem /><kde:KDTabItem Target="tab0" /><kde:KDTabItem /><kde:KDTabItem Target="tab1" /><kde:KDTabItem />
            <kde:KDTabItem Target="tab2" /><kde:KDTabItem /><kde:KDTabItem Target="tab3" /><kde:KDTabItem /><kde:KDTabItem Target="tab4" /><kde:KDTabItem />
        </kde:KDTabStrip>
        <table id="mainTable" runat="server">
            <tr id="tab0"><td>说明</td><td><kde:KDTextBox ID="txtComment" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
            <tr id="tab1"><td>名称</td><td><kde:KDTextBox ID="txtName" runat="server" Columns="40" /></td></tr>
        </table>
        <table>
            <tr><td>开始日期</td><td><input type="text" id="txtStart" value="<%= hdStartDateTime.Value %>" onchange="f_sync('txtStart','hdStartDateTime')" />
                <input type="hidden" id="hdStartDateTime" runat="server" /></td></tr>
            <tr><td>提前预警</td><td><kde:KDUpDown ID="txtAheadDays" runat="server" Text="0" Columns="5" /><kde:KDDropDownList ID="ddlAheadPreviseUnit" runat="server" /></td></tr>
            <tr><td>预警频度</td><td><kde:KDUpDown ID="txtStatisticFrequency" runat="server" Text="1" Columns="5" /><kde:KDDropDownList ID="ddlFreqPreviseUnit" runat="server" /></td></tr>
            <tr><td>过期仍预警</td><td><kde:KDUpDown ID="txtDateSpan" runat="server" Text="0" Columns="5" /><kde:KDDropDownList ID="ddlDateSpan" runat="server" /></td></tr>
            <tr style="<%= showRetireAgePreviseSetting ? "" : "display:none" %>"><td>离退休</td><td><asp:RadioButton ID="rbnRetireDatePrevise" runat="server" GroupName="retire" Checked="true" />
                <asp:RadioButton ID="rbnRetireAgePrevise" runat="server" GroupName="retire" />
                <kde:KDDropDownList ID="ddlRetireRelation" runat="server" /><kde:KDUpDown ID="txtAgeValue" runat="server" Text="0" Columns="5" />岁</td></tr>
            <tr style="<%= IsCertificate == "true" ? "" : "display:none" %>"><td>证件类别</td><td><kde:KDTextBox ID="txtCertificates" runat="server" TextMode="MultiLine" Rows="2" ReadOnly="true" />
                <input type="text" id="txtCertificateIds" value="<%= hdCertificateIds.Value %>" onchange="f_sync('txtCertificateIds','hdCertificateIds')" />
                <input type="hidden" id="hdCertificateIds" runat="server" /></td></tr>
            <tr><td>当事人</td><td><asp:CheckBox ID="cbxIsSendParty" runat="server" />
                <span style="<%= showBirthdayPreviseSetting ? "" : "display:none" %>"><asp:CheckBox ID="IsShowEngOrNickName" runat="server" /></span></td></tr>
            <tr><td>发送人</td><td><kde:KDTextBox ID="txtSender" runat="server" ReadOnly="true" />
                <input type="text" id="txtSenderId" value="<%= hdSenderId.Value %>" onchange="f_sync('txtSenderId','hdSenderId')" />
                <input type="hidden" id="hdSenderId" runat="server" /></td></tr>
            <tr><td>主题</td><td><kde:KDTextBox ID="txtTitle" runat="server" Columns="50" /></td></tr>
            <tr><td>内容</td><td><kde:KDTextBox ID="txtBody" runat="server" TextMode="MultiLine" Rows="4" Columns="50" /></td></tr>
            <tr><td>附件</td><td><kde:KDTextBox ID="txtAccessories" runat="server" ReadOnly="true" /><input type="hidden" id="hdAccessoryIDs" runat="server" /></td></tr>
            <tr id="tab2"><td>接收人</td><td><kde:KDTextBox ID="txtRecipients" runat="server" TextMode="MultiLine" Rows="3" ReadOnly="true" />
                <input type="text" id="txtRecipientIds" value="<%= hdRecipientIds.Value %>" onchange="f_sync('txtRecipientIds','hdRecipientIds')" />
                <input type="hidden" id="hdRecipientIds" runat="server" /></td></tr>
            <tr id="tab3"><td>职员范围</td><td><kde:KDTextBox ID="txtUnits" runat="server" TextMode="MultiLine" Rows="3" ReadOnly="true" />
                <input type="text" id="txtUnitIds" value="<%= hdUnitIds.Value %>" onchange="f_sync('txtUnitIds','hdUnitIds')" />
                <input type="hidden" id="hdUnitIds" runat="server" /></td></tr>
            <tr><td>机构范围</td><td><kde:KDTextBox ID="txtOwnerUnitCode" runat="server" TextMode="MultiLine" Rows="2" ReadOnly="true" />
                <input type="hidden" id="hdOwnerUnitCode" runat="server" /></td></tr>
            <tr id="tab4"><td>条件</td><td><a href="javascript:f_condition()">设置条件</a>
                <input type="hidden" id="hdSchemaID" runat="server" /><input type="hidden" id="constr" runat="server" />
                <input type="hidden" id="hdSchemaSelect" runat="server" /><input type="hidden" id="hdSchemaSort" runat="server" />
                <input type="hidden" id="hdSchemaWhere" runat="server" /><input type="hidden" id="hdSchemaAdvance" runat="server" />
                <input type="hidden" id="hdSchemaStatMode" runat="server" /><input type="hidden" id="hdProjectXml" runat="server" />
                <input type="hidden" id="hdWhereID" runat="server" /><input type="hidden" id="hdRelationID" runat="server" /></td></tr>
        </table>
        <asp:Label ID="lbmessage" runat="server" />
        <kde:KDErpButton ID="btnOk" runat="server" OnClientClick="__doPostBack('lbSave',''); return false;" />
        <kde:KDErpButton ID="btnCancel" runat="server" OnClientClick="window.close(); return false;" />
        <asp:LinkButton ID="lbSave" runat="server" />
        <asp:LinkButton ID="lbDelete" runat="server" />
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
