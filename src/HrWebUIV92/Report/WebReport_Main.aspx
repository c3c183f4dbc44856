<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.WebReport_Main" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<%@ Register TagPrefix="kdg" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>报表列表</title>
    <script type="text/javascript">
        var isCCUser = '<%= IsCCUser %>';
        // 双击自定义报表：在报表设计器中打开
        function f_openReport(row) {
            document.getElementById('hdparma').value = 'ReportID=' + encodeURIComponent(row.getAttribute('reportId')) + '&ReportType=' + encodeURIComponent(row.getAttribute('reportType'));
            document.getElementById('hdpreportname').value = row.getAttribute('reportName');
            __doPostBack('lbwebreport', '');
        }
        window.onload = function () {
            var rows = document.querySelectorAll('#KDGrid1 tr[reportId]');
            for (var i = 0; i < rows.length; i++) { rows[i].ondblclick = function () { f_openReport(this); }; }
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <h3><%= HttpUtility.HtmlEncode(m_reportTypeName) %></h3>
        <asp:Literal ID="initm" runat="server" />
        <input type="hidden" id="ReportType" runat="server" />
        <input type="hidden" id="ShowReport" runat="server" />
        <input type="hidden" id="hdparma" runat="server" />
        <input type="hidden" id="hdpreportname" runat="server" />
        <input type="hidden" id="hdSchemaId" runat="server" />
        <input type="hidden" id="hdIsDisplay" runat="server" />
        <asp:LinkButton ID="lbwebreport" runat="server">打开报表</asp:LinkButton>
        <asp:LinkButton ID="lbWizard" runat="server" OnClientClick="return false;">查询向导</asp:LinkButton>
        <kdg:KDGrid ID="KDGrid1" runat="server">
            <Columns>
                <asp:TemplateColumn HeaderText="序号"><ItemTemplate><%# Container.ItemIndex + 1 %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn><ItemTemplate><%# HttpUtility.HtmlEncode(Eval("Name")) %></ItemTemplate></asp:TemplateColumn>
            </Columns>
        </kdg:KDGrid>
        <table id="tbEmployReports"><asp:Literal ID="ltEmployReports" runat="server" /></table>
    </form>
</body>
</html>
