<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.HRIndex_MainSettingEdit" %>
<%@ Register TagPrefix="kde" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>邮件方案</title>
<script type="text/javascript">
    // 表格的行在与表格同名的隐藏域中（XML：DATA/ROWGROUP/ROW/CELL的text、value、tag），加行时改写隐藏域并在表格中显示
    function f_esc(s) { return String(s).replace(/&/g, "&amp;").replace(/'/g, "&apos;").replace(/</g, "&lt;"); }
    function f_addRow(grid, cells) {
        var field = document.getElementsByName(grid)[0];
        var doc = new DOMParser().parseFromString(field.value || "<DATA><ROWGROUP></ROWGROUP><FUNCGROUP></FUNCGROUP></DATA>", "text/xml");
        var row = doc.createElement("ROW"), tr = document.getElementById(grid).insertRow(-1);
        for (var i = 0; i < cells.length; i++) {
            var cell = doc.createElement("CELL");
            cell.setAttribute("text", cells[i].text); cell.setAttribute("value", ""); cell.setAttribute("tag", cells[i].tag || "");
            row.appendChild(cell);
            tr.insertCell(-1).textContent = cells[i].text;
        }
        doc.getElementsByTagName("ROWGROUP")[0].appendChild(row);
        field.value = new XMLSerializer().serializeToString(doc);
    }
    function f_addDate() {
        var d = prompt("发送日期（如2024-05-01）：", "");
        if (d) { f_addRow("KDXGrid1", [{ text: document.getElementById("KDXGrid1").rows.length }, { text: d }]); }
    }
    function f_addRecipient() { window.open("HRIndexMailReciverList.aspx", "_blank", "width=600,height=500"); }
    // 接收人选择页选定的职员（employeeid、employeename、unitname、positionname、sex、sexname）
    function f_recipientsPicked(list) {
        for (var i = 0; i < list.length; i++) {
            var title = prompt("邮件中对" + list[i].employeename + "的称呼：", list[i].employeename) || list[i].employeename;
            f_addRow("Kdxgrid2", [{ text: "", tag: list[i].employeeid }, { text: list[i].employeename }, { text: list[i].unitname },
                { text: list[i].positionname }, { text: list[i].sexname, tag: list[i].sex }, { text: title }]);
        }
    }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>方案名称</td><td><asp:TextBox ID="txtSchemeName" runat="server" Columns="40" /></td></tr>
            <tr><td>邮件标题</td><td><asp:TextBox ID="txtMailTitle" runat="server" Columns="40" /></td></tr>
            <tr><td>发件人</td><td><asp:RadioButton ID="rbhr" runat="server" GroupName="sender" Checked="true" />
                <asp:RadioButton ID="rbname" runat="server" GroupName="sender" /><asp:TextBox ID="txtsendername" runat="server" /></td></tr>
            <tr><td>联系方式</td><td><asp:TextBox ID="txtcontact" runat="server" Columns="40" /></td></tr>
            <tr><td>备注</td><td><asp:TextBox ID="txtmailremark" runat="server" TextMode="MultiLine" Rows="3" Columns="40" /></td></tr>
            <tr><td>发送时间</td><td>
                <asp:RadioButton ID="rbontime" runat="server" GroupName="sendtype" Checked="true" /><br />
                <asp:RadioButton ID="rbmonth" runat="server" GroupName="sendtype" /><asp:DropDownList ID="drpmonth" runat="server" /><br />
                <asp:RadioButton ID="rbweek" runat="server" GroupName="sendtype" /><asp:DropDownList ID="drpweek" runat="server" /><br />
                <asp:RadioButton ID="rbdetailtime" runat="server" GroupName="sendtype" /> <a href="javascript:f_addDate()">加日期</a>
                <kde:KDXGrid ID="KDXGrid1" runat="server">
                    <Headers><kde:KDXGridHeader><Columns><kde:KDXGridColumn /><kde:KDXGridColumn /></Columns></kde:KDXGridHeader></Headers>
                </kde:KDXGrid></td></tr>
            <tr><td>接收人</td><td><a href="javascript:f_addRecipient()">加接收人</a>
                <kde:KDXGrid ID="Kdxgrid2" runat="server">
                    <Headers><kde:KDXGridHeader><Columns><kde:KDXGridColumn /><kde:KDXGridColumn /><kde:KDXGridColumn /><kde:KDXGridColumn /><kde:KDXGridColumn /><kde:KDXGridColumn /></Columns></kde:KDXGridHeader></Headers>
                </kde:KDXGrid></td></tr>
        </table>
        <input type="hidden" id="hid" runat="server" /><input type="hidden" id="isstart" runat="server" /><input type="hidden" id="schemeid" runat="server" />
        <kde:KDErpButton ID="btnOK" runat="server" />
        <kde:KDErpButton ID="imgCancel" runat="server" OnClientClick="window.close(); return false;" />
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
