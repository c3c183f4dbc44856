<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.WebReport" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>自定义报表</title>
    <script type="text/javascript">
        // 报表设计器：数据字典文件（站点XML目录下）、报表中公司代码和部门代码字段的名称、是否委外（控制中心）用户
        var dbXmlUrl = '../XML/<%= HttpUtility.JavaScriptStringEncode(m_dbXmlPath) %>';
        var conCompanyCode = '<%= HttpUtility.JavaScriptStringEncode(ConCompanyCode) %>', conDepartmentCode = '<%= HttpUtility.JavaScriptStringEncode(ConDepartmentCode) %>';
        var isCCUser = <%= _isCCUser ? "true" : "false" %>;
        function f_AlertErrorMess() { alert('数据字典不存在或不能生成，请先在“生成数据字典”中生成！'); }
    </script>
    <script type="text/javascript" src="WebReport.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <input type="hidden" id="CompanyName" runat="server" />
        <input type="hidden" id="CompanyCode" runat="server" />
        <input type="hidden" id="ReportType" runat="server" />
        <input type="hidden" id="ReportName" runat="server" />
        <input type="hidden" id="ReportID" runat="server" />
        <div id="divDesign">
            <a href="javascript:f_fetch(document.getElementById('txtSql').value, 0)">取数</a>
            <a href="javascript:f_saveAs()">另存为</a>
            <a href="javascript:f_save()">保存</a>
            <a href="javascript:f_issue()">发布</a>
            报表类型 <select id="selType">
                <option value="1">职员管理报表</option><option value="2">绩效管理报表</option><option value="3">招聘管理报表</option>
                <option value="4">培训发展报表</option><option value="5">考勤管理报表</option><option value="6">社保福利报表</option>
                <option value="91">薪酬设计报表</option><option value="92">薪资计算报表</option><option value="7">素质模型报表</option>
                <option value="8">后备人才报表</option><option value="0">其他</option>
            </select>
            <div>表 <select id="selTable" onchange="f_showFields()"></select> <span id="spFields"></span></div>
            <textarea id="txtSql" rows="3" cols="100"></textarea>
        </div>
        <h3 id="hdName"></h3>
        <table id="tbReport" border="1" cellspacing="0"></table>
        <iframe id="frmReport" name="frmReport" src="WebReportFrame.aspx" style="display:none"></iframe>
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
