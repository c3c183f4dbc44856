<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.EmpPositionHistoryInfo" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>任职历史</title></head>
<body>
    <form id="form1" runat="server">
        <p>员工：<%= HttpUtility.HtmlEncode(m_empName) %>　职位：<%= HttpUtility.HtmlEncode(m_empPosition) %></p>
        <kd:KDGrid ID="dgItemList" runat="server">
            <Columns>
                <asp:BoundColumn DataField="Name" HeaderText="职位名称" />
                <asp:BoundColumn DataField="StartDateTime" HeaderText="开始日期" DataFormatString="{0:yyyy-MM-dd}" />
                <asp:BoundColumn DataField="StopDateTime" HeaderText="终止日期" DataFormatString="{0:yyyy-MM-dd}" />
            </Columns>
        </kd:KDGrid>
    </form>
</body>
</html>
