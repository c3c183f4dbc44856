<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.HRBaseInfoReport_Select" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计项目</title>
    <script type="text/javascript">
        var rangesCode = '<%= RangesCode %>';
        var items = ['Dept', 'Structure', 'Edu', 'WorkPeriod', 'Service', 'GroupService', 'Age', 'Sex', 'Marry',
            'Speciality', 'SepcialityCategory', 'SpecialityLevel', 'SpecialtyCtgy', 'PositionProperty', 'JobClass', 'Grade'];
        function el(id) { return document.getElementById(id); }
        // 职务类别、职务结构、职级、职等按职务体系统计：选了其中之一才用职务体系
        function check() {
            var use = el('cbxDept').checked || el('cbxStructure').checked || el('cbxJobClass').checked || el('cbxGrade').checked;
            el('ddlJobSystem').disabled = !use;
            save();
        }
        // 高级条件：0~统计项目（|分隔）~职务体系~组织单元编码~组织单元名称~~，写到条件页的hdAdvance
        function save() {
            var shown = [];
            for (var i = 0; i < items.length; i++) {
                if (el('cbx' + items[i]).checked) shown.push(items[i]);
            }
            var jobSystem = el('ddlJobSystem').disabled ? '' : el('ddlJobSystem').value;
            var advance = '0~' + shown.join('|') + '~' + jobSystem + '~' + el('hdUnitCode').value + '~' + el('txtUnit').value + '~~';
            if (parent && parent.document.getElementById('hdAdvance')) parent.document.getElementById('hdAdvance').value = encodeURIComponent(advance);
        }
        window.onload = function () { if (el('hdShowJobSys').value == '0') el('ddlJobSystem').disabled = true; check(); document.forms[0].onchange = save; };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <fieldset><legend>统计范围</legend>
            组织单元：<asp:TextBox ID="txtUnit" runat="server" ReadOnly="true" /><input type="hidden" id="hdUnitCode" runat="server" />
            员工类别：<asp:TextBox ID="txtEmpType" runat="server" ReadOnly="true" /><input type="hidden" id="hdEmpTypeCode" runat="server" />
            <input type="radio" id="ckbNoSubUnit" name="showMode" runat="server" />不含下级
            <input type="radio" id="ckbOneSubUnit" name="showMode" runat="server" />含一级下级
            <input type="radio" id="ckbAllSubUnit" name="showMode" runat="server" />含所有下级
            <input type="radio" id="ckbAgeSet1" name="ageSet" runat="server" />年龄区间一
            <input type="radio" id="ckbAgeSet2" name="ageSet" runat="server" />年龄区间二
        </fieldset>
        <fieldset><legend>统计项目</legend>
            <input type="checkbox" id="cbxDept" runat="server" />职务类型
            <input type="checkbox" id="cbxStructure" runat="server" />职务
            <input type="checkbox" id="cbxJobClass" runat="server" />职级
            <input type="checkbox" id="cbxGrade" runat="server" />职等
            职务体系：<asp:DropDownList ID="ddlJobSystem" runat="server" /><input type="hidden" id="hdShowJobSys" runat="server" /><br />
            <input type="checkbox" id="cbxEdu" runat="server" />教育水平
            <input type="checkbox" id="cbxWorkPeriod" runat="server" />工作年限
            <input type="checkbox" id="cbxService" runat="server" />本公司服务年限
            <input type="checkbox" id="cbxGroupService" runat="server" />集团服务年限
            <input type="checkbox" id="cbxAge" runat="server" />年龄
            <input type="checkbox" id="cbxSex" runat="server" />性别
            <input type="checkbox" id="cbxMarry" runat="server" />婚姻状况<br />
            <input type="checkbox" id="cbxSepcialityCategory" runat="server" />职称类别
            <input type="checkbox" id="cbxSpeciality" runat="server" />职称
            <input type="checkbox" id="cbxSpecialityLevel" runat="server" />职称级别
            <input type="checkbox" id="cbxSpecialtyCtgy" runat="server" />专业类别
            <input type="checkbox" id="cbxPositionProperty" runat="server" />职位分类属性
        </fieldset>
    </form>
</body>
</html>
