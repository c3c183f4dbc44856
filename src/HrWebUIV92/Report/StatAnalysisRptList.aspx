<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.StatAnalysisRptList" %>
<%@ Register TagPrefix="uc1" Namespace="HRMSUIV92.UserControls" Assembly="HrWeb" %>
<%@ Register TagPrefix="kdg" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>固定统计报表列表</title></head>
<body>
    <form id="form1" runat="server">
        <uc1:framebase ID="MyBanner1" runat="server" />
        <kdg:KDGrid ID="KDGrid1" runat="server" DisplayIndexColumn="false">
            <Columns>
                <asp:BoundColumn DataField="FID" />
                <asp:HyperLinkColumn DataTextField="FName" DataNavigateUrlField="FID" DataNavigateUrlFormatString="StatAnalysisRptDetail.aspx?RptID={0}" Target="_blank" />
            </Columns>
        </kdg:KDGrid>
    </form>
</body>
</html>
