<%@ Page Language="C#" AutoEventWireup="true" Inherits="HrWebUIV92.Report.MyHistoryList" %>
<%@ Register TagPrefix="kdg" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>历史报表</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="CurrentLocal" runat="server" />
        <asp:Button ID="bntViewRpt" runat="server" Text="查看报表" OnClick="bntViewRpt_Click" />
        <asp:LinkButton ID="lbWizard" runat="server" />
        <asp:LinkButton ID="lbReportDetail" runat="server" />
        <asp:LinkButton ID="lbRadioChanged" runat="server" />
        <input type="hidden" id="hdSchemaId" runat="server" />
        <input type="hidden" id="hdRadio" runat="server" />
        <input type="hidden" id="availHeight" runat="server" value="600" />
        <input type="hidden" id="availWidth" runat="server" value="800" />
        <kdg:KDGrid ID="dgItemList" runat="server" OnGetDataSource="dgItemList_GetDataSource">
            <Columns>
                <asp:TemplateColumn>
                    <ItemTemplate><input type="radio" name="rdHistory" value="<%# Eval("FRptHistoryID") %>" onclick="document.getElementById('hdSchemaId').value = this.value;" /></ItemTemplate>
                </asp:TemplateColumn>
                <asp:BoundColumn DataField="FHistoryCode" />
                <asp:BoundColumn DataField="FHistoryName" />
                <asp:BoundColumn DataField="RptCategory" />
                <asp:BoundColumn DataField="FUserName" />
                <asp:BoundColumn DataField="FCreateDate" DataFormatString="{0:yyyy-MM-dd}" />
                <asp:BoundColumn DataField="FDescript" />
            </Columns>
        </kdg:KDGrid>
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /></script>
    </form>
</body>
</html>
