<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Attendance.AttendandDetail_Advance" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计条件</title>
    <script type="text/javascript" src="../Report/ReportLedger.js"></script>
    <script type="text/javascript">
        var rangesCode = '<%= RangesCode %>', permission = '<%= PermissionString %>';
        function el(id) { return document.getElementById(id); }
        function audit() {
            var radios = document.getElementsByName('rd_AuditStatus');
            for (var i = 0; i < radios.length; i++) if (radios[i].checked) return radios[i].value;
            return '-1';
        }
        // 高级条件：审核状态（1已审核 0未审核 -1全部）~开始日期,结束日期~组织单元（名称!编码,编码…，含下级），写到条件查询页的hdAdvance
        function saveCondition() {
            el('hdradio').value = audit();
            el('hdDate').value = el('txtDate').value; el('hdDate1').value = el('txtDate1').value;
            var dates = el('hdDate').value == '' && el('hdDate1').value == '' ? '' : el('hdDate').value + ',' + el('hdDate1').value;
            var unit = el('hdunitid').value == '' ? '' : el('txtUnitName').value + '!' + el('hdunitid').value;
            toParent('hdAdvance', el('hdradio').value + '~' + dates + '~' + unit);
        }
        // 组织单元：选择器返回的节点数据为“名称~ID~编码~类别”，记下编码（含下级）
        function pick() {
            var url = '../Trees/OrganizationalUnitTree.aspx?Range=all&CompanyCode=' + rangesCode.split(',')[0];
            var fill = function (picked) {
                if (!picked) return;
                var codes = [], names = [];
                for (var i = 0; i < picked.length; i++) { var d = (picked[i].data || '').split('~'); codes.push(d[2]); names.push(d[0]); }
                el('hdunitid').value = codes.join(','); el('txtUnitName').value = names.join(',');
                saveCondition();
            };
            openPicker(url, fill);
        }
        window.onload = function () {
            el('txtDate').value = el('hdDate').value; el('txtDate1').value = el('hdDate1').value;
            saveCondition(); document.forms[0].onclick = saveCondition; document.forms[0].onchange = saveCondition;
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:RadioButtonList ID="rd_AuditStatus" runat="server" RepeatDirection="Horizontal" /><input type="hidden" id="hdradio" runat="server" />
        日期：<input type="hidden" id="hdDate" runat="server" /><input type="hidden" id="hdDate1" runat="server" />
        <input type="text" id="txtDate" />—<input type="text" id="txtDate1" /><br />
        组织单元：<asp:TextBox ID="txtUnitName" runat="server" ReadOnly="true" /><input type="hidden" id="hdunitid" runat="server" />
        <a href="#" onclick="pick(); return false;">选择</a>
    </form>
</body>
</html>
