<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.EmpTrainingChangingHistory" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>培训历史</title></head>
<body>
    <form id="form1" runat="server">
        <p>员工：<%= HttpUtility.HtmlEncode(m_empName) %>　职位：<%= HttpUtility.HtmlEncode(m_empPosition) %></p>
        <kd:KDGrid ID="dgItemList" runat="server">
            <Columns>
                <asp:BoundColumn DataField="Subject" HeaderText="培训活动" />
                <asp:BoundColumn DataField="StartTime" HeaderText="开始时间" DataFormatString="{0:yyyy-MM-dd}" />
                <asp:BoundColumn DataField="OrganizingDept" HeaderText="举办部门" />
                <asp:BoundColumn DataField="HasContract" HeaderText="签培训合同" />
                <asp:BoundColumn DataField="Cost" HeaderText="培训费" />
            </Columns>
        </kd:KDGrid>
    </form>
</body>
</html>
