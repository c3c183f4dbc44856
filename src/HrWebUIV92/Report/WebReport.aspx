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
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <input type="hidden" id="CompanyName" runat="server" />
        <input type="hidden" id="CompanyCode" runat="server" />
        <input type="hidden" id="ReportType" runat="server" />
        <input type="hidden" id="ReportName" runat="server" />
        <input type="hidden" id="ReportID" runat="server" />
        <iframe id="frmReport" name="frmReport" src="WebReportFrame.aspx" style="width:100%;height:80px;border:0"></iframe>
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
