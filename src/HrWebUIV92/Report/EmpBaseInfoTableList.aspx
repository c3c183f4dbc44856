<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.EmpBaseInfoTableList" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>员工信息表</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Table ID="detailInfo" runat="server" />
        <input type="hidden" id="selfInfoList" runat="server" />
    </form>
    <script type="text/javascript">
        var employeeID = '<%= m_emid %>';
        var applicantType = '<%= ApplicantType %>';
        var interViewID = '<%= interViewID %>';
        var applicantPosID = '<%= ApplicantPosID %>';
        var isExistRecord = <%= IsExistRecord ? "true" : "false" %>;
        // 各信息表在新窗口中打开（url相对于站点根；文件夹名区分大小写，report即Report）
        function showDetailInfo(url, title) { window.open('../' + url.replace(/^report\//, 'Report/'), '_blank'); }
        function ShowEmpWorkInfo() { showDetailInfo('Report/EmployeeWorkHistoryInfo.aspx?EmployeeID=' + employeeID); }
        function ShowEmpTrainingHistoryInfo() { showDetailInfo('Report/EmpTrainingChangingHistory.aspx?EmployeeID=' + employeeID); }
        function ShowEmpCriticalIncident() { }
        function ShowEmpEvaluationHistoryInfo() { }
        function ShowEmpINSAccountBaseInfo() { }
        function ShowEmpINSAccountInfo() { }
        function ShowEmpInterView() { }
        function ShowEmpHireInfo() { }
    </script>
</body>
</html>
