<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Report.OrgEmpCountWithWeightAdv" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计条件</title>
    <script type="text/javascript" src="ReportLedger.js"></script>
    <script type="text/javascript">
        function el(id) { return document.getElementById(id); }
        // 高级条件：组织单元编码（逗号分隔）~名称~开始日期~结束日期~时间单位（0年 1季度 2月）~~统计级次~是否含下级人数，
        // 写到条件查询页的hdAdvance
        function saveCondition() {
            var gather = el('rbYear').checked ? '0' : el('rbQuarter').checked ? '1' : '2';
            toParent('hdAdvance', el('unitcode').value + '~' + el('txtOrgUnit').value + '~' + el('txtBegin').value + '~' + el('txtEnd').value
                + '~' + gather + '~~' + el('ddlLevel').value + '~' + el('ckbSum').checked);
        }
        function pick() {
            var url = '../Trees/OrganizationalUnitTree.aspx?frameworkid=<%= Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework.BaseFramework.ID %>';
            var fill = function (picked) {
                if (!picked) return;
                var codes = [], names = [];
                for (var i = 0; i < picked.length; i++) {
                    var data = (picked[i].data || '').split('~');
                    codes.push(data[2]); names.push(data[0]);
                }
                el('unitcode').value = codes.join(','); el('txtOrgUnit').value = names.join(',');
                saveCondition();
            };
            openPicker(url, fill);
        }
        window.onload = function () {
            var today = new Date();
            el('txtBegin').value = today.getFullYear() + '-01-01';
            el('txtEnd').value = today.toISOString().substring(0, 10);
            saveCondition();
            document.forms[0].onclick = saveCondition;
            document.forms[0].onchange = saveCondition;
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        组织单元：<input type="text" id="txtOrgUnit" readonly="readonly" /><input type="hidden" id="unitcode" />
        <a href="#" onclick="pick(); return false;">选择</a><br />
        时间范围：<input type="text" id="txtBegin" />—<input type="text" id="txtEnd" /><br />
        时间单位：<input type="radio" id="rbYear" name="gather" />年份 <input type="radio" id="rbQuarter" name="gather" />季度
        <input type="radio" id="rbMonth" name="gather" checked="checked" />月份<br />
        统计级次：<select id="ddlLevel"><option>1</option><option selected="selected">2</option><option>3</option><option>4</option><option>5</option></select>
        <input type="checkbox" id="ckbSum" checked="checked" />人数含下级单元
    </form>
</body>
</html>
