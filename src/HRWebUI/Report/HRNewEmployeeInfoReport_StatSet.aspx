<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Report.HRNewEmployeeInfoReport_StatSet" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计方式</title>
    <script type="text/javascript">
        var rangesCode = '<%= RangesCode %>';
        function el(id) { return document.getElementById(id); }
        function pick(ids, def) {
            for (var i = 0; i < ids.length; i++) if (el(ids[i]).checked) return i;
            el(ids[def]).checked = true;
            return def;
        }
        // 统计方式：显示层次（1不含下级 2含一级下级 3含所有下级）~员工类别~员工类别名称~年龄区间~归集方式，写到条件页的hdStatMode
        function save() {
            var showMode = pick(['ckbNoSubUnit', 'ckbOneSubUnit', 'ckbAllSubUnit'], 1) + 1;
            var ageSet = pick(['ckbAgeSet1', 'ckbAgeSet2'], 0) + 1;
            var sumType = pick(['ckbSumTypeSet1', 'ckbSumTypeSet2'], 0) + 1;
            var statMode = showMode + '~' + el('hdEmpTypeCode').value + '~' + el('txtEmpType').value + '~' + ageSet + '~' + sumType;
            if (parent && parent.document.getElementById('hdStatMode')) parent.document.getElementById('hdStatMode').value = encodeURIComponent(statMode);
        }
        window.onload = function () { save(); document.forms[0].onchange = save; document.forms[0].onclick = save; };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        显示：<input type="radio" id="ckbNoSubUnit" name="showMode" runat="server" />不含下级
        <input type="radio" id="ckbOneSubUnit" name="showMode" runat="server" />含一级下级
        <input type="radio" id="ckbAllSubUnit" name="showMode" runat="server" />含所有下级<br />
        年龄区间：<input type="radio" id="ckbAgeSet1" name="ageSet" runat="server" />30岁及以下…55岁及以上
        <input type="radio" id="ckbAgeSet2" name="ageSet" runat="server" />20岁以下…40岁及以上<br />
        归集：<input type="radio" id="ckbSumTypeSet1" name="sumType" runat="server" />按主职
        <input type="radio" id="ckbSumTypeSet2" name="sumType" runat="server" />含兼职<br />
        员工类别：<asp:TextBox ID="txtEmpType" runat="server" /><input type="hidden" id="hdEmpTypeCode" runat="server" />
    </form>
</body>
</html>
