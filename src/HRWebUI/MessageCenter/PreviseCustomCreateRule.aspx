<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.MessageCenter.PreviseCustomCreateRule" %>
<%@ Register TagPrefix="kde" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<%@ Register TagPrefix="ie" Namespace="Microsoft.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>自定义预警规则</title>
<script type="text/javascript">
    function f_sync(from, to) { document.getElementById(to).value = document.getElementById(from).value; }
    // 项目页（预警项目）按所选的关联字段设置关联方式
    function SetRelationType(type) { document.getElementById("ddlRelationType").value = type; }
    // 选择信息表后在项目页中列出其字段（数值预警只可选数值型的预警值字段）
    function f_fields() {
        var table = document.getElementById("txtTableId").value;
        document.getElementById("hdTableId").value = table;
        document.getElementById("hdCategoryId").value = table;
        document.getElementById("frmProject").src = "PreviseCustomProject.aspx?tableid=" + table + "&categoryid=" + table
            + "&source=" + (document.getElementById("rbnNumPrevise").checked ? "int" : "dateTime");
    }
    function f_relationTest() {
        var x = new XMLHttpRequest();
        x.open("GET", "ClientGetData.aspx?source=customprevise&tableId=" + document.getElementById("hdTableId").value
            + "&relationId=" + document.getElementById("hdRelationID").value + "&relationType=" + document.getElementById("ddlRelationType").value, false);
        x.send(null);
        alert(x.responseText == "1" ? "关联字段存在。" : "关联字段不存在。");
    }
    function f_condition() {
        window.open("PreviseAdvSearch.aspx?PreviseProjectID=<%= ProjectId %>&SchemaId=" + document.getElementById("hdSchemaID").value, "_blank", "width=700,height=500");
    }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <kde:KDTabStrip ID="tbsSelect" runat="server">
            <kde:KDTabItem /><kde:KDTabItem /><kde:KDTabItem /><kde:KDTabItem /><kde:KDTabItem /><kde:KDTabItem /><kde:KDTabItem />
            <kde:KDTabItem /><kde:KDTabItem /><kde:KDTabItem /><kde:KDTabItem /><kde:KDTabItem /><kde:KDTabItem />
        </kde:KDTabStrip>
        <ie:MultiPage ID="mpHoriz" runat="server">
            <table>
                <tr><td>类别</td><td><kde:KDTextBox ID="txtTypeCode" runat="server" ReadOnly="true" /><input type="hidden" id="hdTypeCode" runat="server" /></td></tr>
                <tr><td>说明</td><td><kde:KDTextBox ID="txtComment" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
                <tr><td>名称</td><td><kde:KDTextBox ID="txtName" runat="server" Columns="40" /></td></tr>
                <tr><td>开始日期</td><td><input type="text" id="txtStart" value="<%= hdStartDateTime.Value %>" onchange="f_sync('txtStart','hdStartDateTime')" />
                    <input type="hidden" id="hdStartDateTime" runat="server" /></td></tr>
                <tr><td>预警方式</td><td><asp:RadioButton ID="rbnDatePrevise" runat="server" GroupName="type" Checked="true" />
                    <asp:RadioButton ID="rbnNumPrevise" runat="server" GroupName="type" /></td></tr>
                <tr><td>日期预警</td><td>提前<kde:KDUpDown ID="txtAheadDays" runat="server" Text="0" Columns="5" /><kde:KDDropDownList ID="ddlAheadPreviseUnit" runat="server" />
                    过期仍预警<kde:KDUpDown ID="txtDateSpan" runat="server" Text="0" Columns="5" /><kde:KDDropDownList ID="ddlDateSpan" runat="server" /></td></tr>
                <tr><td>数值预警</td><td><kde:KDDropDownList ID="numRelation" runat="server" /><kde:KDTextBox ID="txtNumPrevise" runat="server" Text="0" Columns="8" />
                    提前量<kde:KDTextBox ID="txtAheadNum" runat="server" Text="0" Columns="5" /> 超过仍预警<kde:KDTextBox ID="txtNumSpan" runat="server" Text="0" Columns="5" /></td></tr>
                <tr><td>预警频度</td><td><kde:KDUpDown ID="txtStatisticFrequency" runat="server" Text="1" Columns="5" /><kde:KDDropDownList ID="ddlFreqPreviseUnit" runat="server" /></td></tr>
                <tr><td>当事人</td><td><asp:CheckBox ID="cbxIsSendParty" runat="server" /><input type="hidden" id="hdIsDelParty" runat="server" /></td></tr>
                <tr><td>发送人</td><td><kde:KDTextBox ID="txtSender" runat="server" ReadOnly="true" />
                    <input type="text" id="txtSenderId" value="<%= hdSenderId.Value %>" onchange="f_sync('txtSenderId','hdSenderId')" /><input type="hidden" id="hdSenderId" runat="server" /></td></tr>
                <tr><td>主题</td><td><kde:KDTextBox ID="txtTitle" runat="server" Columns="50" /></td></tr>
                <tr><td>内容</td><td><kde:KDTextBox ID="txtBody" runat="server" TextMode="MultiLine" Rows="4" Columns="50" /></td></tr>
                <tr><td>附件</td><td><kde:KDTextBox ID="txtAccessories" runat="server" ReadOnly="true" /><input type="hidden" id="hdAccessoryIDs" runat="server" />
                    <kde:KDTextBox ID="txtCertificates" runat="server" Visible="false" /><input type="hidden" id="hdCertificateIds" runat="server" /></td></tr>
                <tr><td>接收人</td><td><kde:KDTextBox ID="txtRecipients" runat="server" TextMode="MultiLine" Rows="3" ReadOnly="true" />
                    <input type="text" id="txtRecipientIds" value="<%= hdRecipientIds.Value %>" onchange="f_sync('txtRecipientIds','hdRecipientIds')" /><input type="hidden" id="hdRecipientIds" runat="server" /></td></tr>
                <tr><td>职员范围</td><td><kde:KDTextBox ID="txtUnits" runat="server" TextMode="MultiLine" Rows="3" ReadOnly="true" />
                    <input type="text" id="txtUnitIds" value="<%= hdUnitIds.Value %>" onchange="f_sync('txtUnitIds','hdUnitIds')" /><input type="hidden" id="hdUnitIds" runat="server" /></td></tr>
                <tr><td>项目</td><td>信息表<kde:KDTextBox ID="txtTableName" runat="server" ReadOnly="true" />
                    <input type="text" id="txtTableId" value="<%= hdTableId.Value %>" /> <a href="javascript:f_fields()">列出字段</a>
                    <input type="hidden" id="hdTableId" runat="server" /><input type="hidden" id="hdCategoryId" runat="server" /><input type="hidden" id="hdFieldId" runat="server" />
                    关联<kde:KDDropDownList ID="ddlRelationType" runat="server" /> <kde:KDErpButton ID="btnRelationTest" runat="server" OnClientClick="f_relationTest(); return false;" />
                    <br /><iframe id="frmProject" width="600" height="200" src="PreviseCustomProject.aspx?mode=<%= Mode %>&PreviseRuleID=<%= PreviseRuleID %>&source=<%= rbnNumPrevise.Checked ? "int" : "dateTime" %>"></iframe>
                    <input type="hidden" id="hdWhereID" runat="server" /><input type="hidden" id="hdRelationID" runat="server" /><input type="hidden" id="hdProjectXml" runat="server" /></td></tr>
                <tr><td>条件</td><td><a href="javascript:f_condition()">设置条件</a>
                    <input type="hidden" id="hdSchemaID" runat="server" /><input type="hidden" id="constr" runat="server" />
                    <input type="hidden" id="hdSchemaSelect" runat="server" /><input type="hidden" id="hdSchemaSort" runat="server" />
                    <input type="hidden" id="hdSchemaWhere" runat="server" /><input type="hidden" id="hdSchemaAdvance" runat="server" />
                    <input type="hidden" id="hdSchemaStatMode" runat="server" /></td></tr>
            </table>
        </ie:MultiPage>
        <kde:KDErpButton ID="btnOk" runat="server" />
        <kde:KDErpButton ID="btnCancel" runat="server" OnClientClick="window.close(); return false;" />
        <asp:LinkButton ID="lbSave" runat="server" /> <asp:LinkButton ID="lbDelete" runat="server" />
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
