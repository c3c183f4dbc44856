<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.EmployeeSkillList" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>技能</title></head>
<body>
    <form id="form1" runat="server">
        <p>员工：<%= HttpUtility.HtmlEncode(m_empName) %>　职位：<%= HttpUtility.HtmlEncode(m_empPosition) %></p>
        <kd:KDGrid ID="dgItemList" runat="server">
            <Columns>
                <asp:BoundColumn DataField="Name" HeaderText="技能" />
                <asp:BoundColumn DataField="SkillLevel" HeaderText="等级" />
                <asp:BoundColumn DataField="Remark" HeaderText="说明" />
            </Columns>
        </kd:KDGrid>
    </form>
</body>
</html>
