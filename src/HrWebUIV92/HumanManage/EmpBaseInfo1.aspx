<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.HumanManage.EmpBaseInfo1" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>职员基本信息</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Image ID="Photo" runat="server" Width="90" Height="120" />
        <table>
            <tr><td>编码</td><td><asp:TextBox ID="emCode" runat="server" /></td><td>姓名</td><td><asp:TextBox ID="emName" runat="server" /></td></tr>
            <tr><td>曾用名</td><td><asp:TextBox ID="emEverName" runat="server" /></td><td>性别</td><td><asp:DropDownList ID="emSexDr" runat="server" /></td></tr>
            <tr><td>身份证号</td><td><asp:TextBox ID="emIdcardCode" runat="server" /></td><td>护照号</td><td><asp:TextBox ID="emPassportCode" runat="server" /></td></tr>
            <tr><td>出生日期</td><td><input type="hidden" id="emBirthday" runat="server" /><%= emBirthday.Value %></td><td>民族</td><td><asp:DropDownList ID="emNationalityDr" runat="server" /></td></tr>
            <tr><td>籍贯</td><td><asp:TextBox ID="emNativePlace" runat="server" /></td><td>出生地</td><td><asp:TextBox ID="emBirthPlace" runat="server" /></td></tr>
            <tr><td>健康状况</td><td><asp:DropDownList ID="emHealthDr" runat="server" /></td><td>婚姻状况</td><td><asp:DropDownList ID="emMarriedStatusDr" runat="server" /></td></tr>
            <tr><td>家庭出身</td><td><asp:DropDownList ID="emFamilyOriginDr" runat="server" /></td><td>身份</td><td><asp:DropDownList ID="emPersonalIngredientDr" runat="server" /></td></tr>
            <tr><td>政治面貌</td><td><asp:DropDownList ID="emPoliticsDr" runat="server" /></td><td>血型</td><td><asp:DropDownList ID="emBloodType" runat="server" /></td></tr>
            <tr><td>用工形式</td><td><asp:DropDownList ID="emEngagerTypeDr" runat="server" /></td><td>合同类型</td><td><asp:DropDownList ID="emContractTypeDr" runat="server" /></td></tr>
            <tr><td>身高</td><td><asp:TextBox ID="emHeight" runat="server" /></td><td>学历</td><td><asp:TextBox ID="txtDiplomaDegree" runat="server" /></td></tr>
            <tr><td>手机</td><td><asp:TextBox ID="emMobile" runat="server" /></td><td>电话</td><td><asp:TextBox ID="emTel" runat="server" /></td></tr>
            <tr><td>电子邮件</td><td><asp:TextBox ID="emEmail" runat="server" /></td><td>邮编</td><td><asp:TextBox ID="emPostalCode" runat="server" /></td></tr>
            <tr><td>通讯地址</td><td><asp:TextBox ID="emAddress" runat="server" /></td><td>户口所在地</td><td><asp:TextBox ID="emIDAddress" runat="server" /></td></tr>
            <tr><td>身份证地址</td><td><asp:TextBox ID="emIDCardAddress" runat="server" /></td><td>现从事专业</td><td><asp:TextBox ID="emNowWorkSpeciality" runat="server" /></td></tr>
            <tr><td>参加工作时间</td><td><input type="hidden" id="emStartworkTime" runat="server" /><%= emStartworkTime.Value %></td><td>连续工龄</td><td><asp:TextBox ID="emContinueWorkTime" runat="server" /></td></tr>
            <tr><td>工龄</td><td><asp:TextBox ID="emWorkTerm" runat="server" /></td><td>社保号</td><td><asp:TextBox ID="emSocialSecuityNum" runat="server" /></td></tr>
            <tr><td>开户银行</td><td><asp:TextBox ID="emBankName" runat="server" /></td><td>银行账号</td><td><asp:TextBox ID="emBankAccountNum" runat="server" /></td></tr>
            <tr><td>职称</td><td><input type="hidden" id="hdEmployeeTypeDr" runat="server" /><asp:TextBox ID="txtEmployeeTypeDr" runat="server" /></td><td>职称类别</td><td><asp:TextBox ID="txtEmployeeTypeCategory" runat="server" /></td></tr>
            <tr><td>职称级别</td><td><asp:TextBox ID="txtEmployeeTypeLevel" runat="server" /></td><td>获得日期</td><td><asp:TextBox ID="txtAwardDate" runat="server" /></td></tr>
        </table>
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="emHeight" ValidationExpression="\d*" ErrorMessage="身高应为数字" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="emPostalCode" ValidationExpression="\d*" ErrorMessage="邮编应为数字" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="emEmail" ValidationExpression="[^@\s]+@[^@\s]+" ErrorMessage="电子邮件格式不对" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="emMobile" ValidationExpression="[\d\-]*" ErrorMessage="手机号码格式不对" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="emTel" ValidationExpression="[\d\-]*" ErrorMessage="电话号码格式不对" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="emContinueWorkTime" ValidationExpression="\d*" ErrorMessage="连续工龄应为数字" />
        <asp:Repeater ID="tablelist" runat="server">
            <ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Name") %></ItemTemplate>
        </asp:Repeater>
        <asp:LinkButton ID="LinkButton1" runat="server" Visible="false" />
        <asp:LinkButton ID="lbnDeleteEmployee" runat="server" Visible="false" />
        <asp:LinkButton ID="Linkbutton2" runat="server" Visible="false" />
        <asp:Button ID="Button1" runat="server" Text="确定" Visible="false" />
        <asp:Button ID="Button2" runat="server" Text="取消" Visible="false" />
        <asp:Literal ID="ltscript" runat="server" />
    </form>
</body>
</html>
