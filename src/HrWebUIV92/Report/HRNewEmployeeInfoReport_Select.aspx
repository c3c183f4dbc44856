<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.HRNewEmployeeInfoReport_Select" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计项目</title>
    <script type="text/javascript">
        var rangesCode = '<%= RangesCode %>';
        var items = ['Dept', 'Structure', 'Edu', 'WorkPeriod', 'CodeSpecialityCategory', 'Age', 'Sex', 'Marry',
            'Speciality', 'SepcialityCategory', 'SpecialityLevel', 'EnterType'];
        function el(id) { return document.getElementById(id); }
        // 职务类型、职务结构按职务体系统计：选了其中之一才用职务体系
        function check() {
            el('ddlJobSystem').disabled = !(el('cbxDept').checked || el('cbxStructure').checked);
            save();
        }
        // 高级条件：统计项目（|分隔）~职务体系~组织单元编码~组织单元名称~开始日期~截止日期，写到条件页的hdAdvance
        function save() {
            el('hdDate').value = el('txtDate').value;
            el('hdDate1').value = el('txtDate1').value;
            var shown = [];
            for (var i = 0; i < items.length; i++) {
                if (el('cbx' + items[i]).checked) shown.push(items[i]);
            }
            var jobSystem = el('ddlJobSystem').disabled ? '' : el('ddlJobSystem').value;
            var advance = shown.join('|') + '~' + jobSystem + '~' + el('hdUnitCode').value + '~' + el('txtUnit').value + '~' + el('hdDate').value + '~' + el('hdDate1').value;
            if (parent && parent.document.getElementById('hdAdvance')) parent.document.getElementById('hdAdvance').value = encodeURIComponent(advance);
        }
        window.onload = function () {
            el('txtDate').value = el('hdDate').value;
            el('txtDate1').value = el('hdDate1').value;
            if (el('hdShowJobSys').value == '0') el('ddlJobSystem').disabled = true;
            check();
            document.forms[0].onchange = save;
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <fieldset><legend>统计范围</legend>
            组织单元：<asp:TextBox ID="txtUnit" runat="server" ReadOnly="true" /><input type="hidden" id="hdUnitCode" runat="server" />
            入职日期：<input type="text" id="txtDate" />至<input type="text" id="txtDate1" />
            <input type="hidden" id="hdDate" runat="server" /><input type="hidden" id="hdDate1" runat="server" />
            员工类别：<asp:TextBox ID="txtEmpType" runat="server" ReadOnly="true" /><input type="hidden" id="hdEmpTypeCode" runat="server" />
        </fieldset>
        <fieldset><legend>统计项目</legend>
            <input type="checkbox" id="cbxDept" runat="server" />职务类型
            <input type="checkbox" id="cbxStructure" runat="server" />职务
            职务体系：<asp:DropDownList ID="ddlJobSystem" runat="server" /><input type="hidden" id="hdShowJobSys" runat="server" /><br />
            <input type="checkbox" id="cbxEdu" runat="server" />教育水平
            <input type="checkbox" id="cbxWorkPeriod" runat="server" />工作年限
            <input type="checkbox" id="cbxCodeSpecialityCategory" runat="server" />专业类别
            <input type="checkbox" id="cbxAge" runat="server" />年龄
            <input type="checkbox" id="cbxSex" runat="server" />性别
            <input type="checkbox" id="cbxMarry" runat="server" />婚姻状况<br />
            <input type="checkbox" id="cbxSepcialityCategory" runat="server" />职称类别
            <input type="checkbox" id="cbxSpeciality" runat="server" />职称
            <input type="checkbox" id="cbxSpecialityLevel" runat="server" />职称级别
            <input type="checkbox" id="cbxEnterType" runat="server" />入职类型
        </fieldset>
    </form>
</body>
</html>
