<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.HumanManage.EmpWorkInfo" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>任职信息</title></head>
<body>
    <form id="form1" runat="server">
        <p>员工：<%= HttpUtility.HtmlEncode(EmployeeName) %>　职位：<%= HttpUtility.HtmlEncode(PositionName) %></p>
        <table>
            <tr><td>职位</td><td><input type="hidden" id="hdPositionID" runat="server" /><input type="hidden" id="psid" runat="server" /><asp:TextBox ID="txtpostion" runat="server" /></td>
                <td>所在单位</td><td><asp:TextBox ID="txtCompany" runat="server" /></td></tr>
            <tr><td>上级职位</td><td><asp:TextBox ID="txtUpPostion" runat="server" /></td>
                <td>上级职员</td><td><asp:DataList ID="dlup" runat="server" RepeatDirection="Horizontal"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Name") %></ItemTemplate></asp:DataList></td></tr>
            <tr><td>职务</td><td><asp:TextBox ID="txtJob" runat="server" /></td>
                <td>职等</td><td><asp:DropDownList ID="ddlgrade" runat="server" /></td></tr>
            <tr><td>兼职职位</td><td><asp:TextBox ID="txtPartTimeJob" runat="server" /><asp:LinkButton ID="lbaddps" runat="server">添加兼职</asp:LinkButton></td>
                <td>职员类别</td><td><asp:DropDownList ID="ddlemtype" runat="server" /></td></tr>
            <tr><td>入职日期</td><td><input type="hidden" id="hdEnterDate" runat="server" /><%= hdEnterDate.Value %></td>
                <td>本公司工龄</td><td><asp:TextBox ID="txtCompanySur" runat="server" /></td></tr>
            <tr><td>任现职日期</td><td><input type="hidden" id="hdInPositionDate" runat="server" /><%= hdInPositionDate.Value %></td>
                <td>转正日期</td><td><input type="hidden" id="hdIndueDate" runat="server" /><%= hdIndueDate.Value %></td></tr>
        </table>
        <asp:Panel ID="p1" runat="server">试用期（月）：<input type="text" id="txtProbation" runat="server" /></asp:Panel>
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txtProbation" ValidationExpression="\d*" ErrorMessage="试用期应为数字" />
        <div id="cerfinfo" runat="server"></div>
        <asp:Label ID="msg" runat="server" />
        <asp:Button ID="Button1" runat="server" Text="确定" Visible="false" />
        <asp:Button ID="Button2" runat="server" Text="取消" Visible="false" />
        <asp:Button ID="Button3" runat="server" Text="添加" Visible="false" />
        <asp:Button ID="Button4" runat="server" Text="删除" Visible="false" />
        <asp:Literal ID="initm" runat="server" />
        <script type="text/javascript">
            var rangesCode = '<%= RangesCode %>';
            function addps() { }
        </script>
    </form>
</body>
</html>
