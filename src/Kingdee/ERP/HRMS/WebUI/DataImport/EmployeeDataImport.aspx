<%@ Page Language="C#" AutoEventWireup="false" Inherits="Kingdee.ERP.HRMS.WebUI.DataImport.EmployeeDataImport" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>导入数据</title>
    <script type="text/javascript">
        // 为职员设主职位：在职位F7中选定职位，psinfo为“职员ID,职员姓名,,职位ID”，再提交lbsubmit
        function choosePosition(empId, empName) {
            var url = "../Public/F7Select.aspx?SelectType=position&AllowMultiSelect=false";
            var set = function (picked) {
                if (!picked || picked.length == 0) { return; }
                document.getElementById("psinfo").value = empId + "," + empName + ",," + picked[0].id;
                __doPostBack("lbsubmit", "");
            };
            if (window.showModalDialog) { set(window.showModalDialog(url)); } else { window.f7Picked = set; window.open(url, "f7"); }
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <asp:Table ID="tbData" runat="server">
            <asp:TableRow>
                <asp:TableCell>Excel文件（服务器上的路径）</asp:TableCell>
                <asp:TableCell><asp:TextBox ID="txtFilePath" runat="server" Columns="60" /></asp:TableCell>
            </asp:TableRow>
            <asp:TableRow>
                <asp:TableCell>工作表名</asp:TableCell>
                <asp:TableCell><asp:TextBox ID="txtSheetName" runat="server" /></asp:TableCell>
            </asp:TableRow>
        </asp:Table>
        <kd:KDErpButton ID="imgBtnSure" runat="server" />
        <div class="errmsg"><asp:Literal ID="errmsg" runat="server" /></div>
        <h4>尚未设主职位的导入职员</h4>
        <asp:DataGrid ID="dgItemList" runat="server" AutoGenerateColumns="false" EnableViewState="false">
            <Columns>
                <asp:BoundColumn DataField="ID" Visible="false" />
                <asp:TemplateColumn><ItemTemplate><%# Container.ItemIndex + 1 %></ItemTemplate></asp:TemplateColumn>
                <asp:BoundColumn DataField="Name" />
                <asp:TemplateColumn><ItemTemplate><a href="javascript:void(0)" onclick="choosePosition('<%# Eval("ID") %>', '<%# HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(Eval("Name").ToString())) %>')">设主职位</a></ItemTemplate></asp:TemplateColumn>
            </Columns>
        </asp:DataGrid>
        <input type="hidden" id="psinfo" runat="server" />
        <asp:LinkButton ID="lbsubmit" runat="server" style="display:none" Text="提交" />
        <script type="text/javascript">
            var message = '<asp:Literal ID="ltscript" runat="server" />';
            if (message != '') { alert(message); }
        </script>
    </form>
</body>
</html>
