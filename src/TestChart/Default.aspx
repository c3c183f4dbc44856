<%@ Page Language="C#" Inherits="TestChart._Default" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>图表测试</title></head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>图表类型</td><td>
                <asp:DropDownList ID="dCT" runat="server" AutoPostBack="true">
                    <asp:ListItem Value="Column">柱形图</asp:ListItem>
                    <asp:ListItem Value="Bar">条形图</asp:ListItem>
                    <asp:ListItem Value="Line">折线图</asp:ListItem>
                    <asp:ListItem Value="Area">面积图</asp:ListItem>
                    <asp:ListItem Value="Pie">饼图</asp:ListItem>
                </asp:DropDownList>
                第一个系列画作
                <asp:DropDownList ID="dECT" runat="server">
                    <asp:ListItem Value="Line">折线</asp:ListItem>
                    <asp:ListItem Value="Area">面积</asp:ListItem>
                    <asp:ListItem Value="Column">柱形</asp:ListItem>
                </asp:DropDownList>
                <asp:Button ID="btnComplex" runat="server" Text="组合图" /></td></tr>
            <tr><td>宽、高</td><td><asp:TextBox ID="tbWidth" runat="server" Text="480" /> <asp:TextBox ID="tbHeight" runat="server" Text="320" /></td></tr>
            <tr><td>标题、字号</td><td><asp:TextBox ID="tbTCT" runat="server" Text="收支统计" /> <asp:TextBox ID="tbFTC" runat="server" Text="14" /></td></tr>
            <tr><td>X轴标题、字号</td><td><asp:TextBox ID="tbXCT" runat="server" Text="月份" /> <asp:TextBox ID="tbFXC" runat="server" Text="10" /></td></tr>
            <tr><td>Y轴标题、字号</td><td><asp:TextBox ID="tbYCT" runat="server" Text="金额" /> <asp:TextBox ID="tbFYC" runat="server" Text="10" /></td></tr>
            <tr><td>坐标字号（X、Y、数值）</td><td><asp:TextBox ID="tbFX" runat="server" Text="9" /> <asp:TextBox ID="tbFY" runat="server" Text="9" /> <asp:TextBox ID="tbFZ" runat="server" Text="9" /></td></tr>
            <tr><td>图例位置、字号</td><td>
                <asp:DropDownList ID="dAlign" runat="server" AutoPostBack="true">
                    <asp:ListItem Value="Right">右</asp:ListItem>
                    <asp:ListItem Value="Left">左</asp:ListItem>
                    <asp:ListItem Value="Top">上</asp:ListItem>
                    <asp:ListItem Value="Bottom">下</asp:ListItem>
                </asp:DropDownList>
                <asp:TextBox ID="tbFLeg" runat="server" Text="9" /></td></tr>
            <tr><td>背景</td><td>
                <asp:RadioButton ID="rbtnNone" runat="server" GroupName="Background" Text="无" Checked="true" AutoPostBack="true" />
                <asp:RadioButton ID="rbtnChange" runat="server" GroupName="Background" Text="渐变" AutoPostBack="true" />
                <asp:DropDownList ID="dlstChange" runat="server" AutoPostBack="true">
                    <asp:ListItem Value="Horizontal">水平</asp:ListItem>
                    <asp:ListItem Value="Vertical">垂直</asp:ListItem>
                    <asp:ListItem Value="ForwardDiagonal">正斜</asp:ListItem>
                    <asp:ListItem Value="BackwardDiagonal">反斜</asp:ListItem>
                </asp:DropDownList>
                <asp:RadioButton ID="rbtnShadow" runat="server" GroupName="Background" Text="阴影" AutoPostBack="true" />
                <asp:DropDownList ID="dlstShadow" runat="server" AutoPostBack="true">
                    <asp:ListItem Value="Cross">十字</asp:ListItem>
                    <asp:ListItem Value="DiagonalCross">斜十字</asp:ListItem>
                    <asp:ListItem Value="Horizontal">横线</asp:ListItem>
                    <asp:ListItem Value="Vertical">竖线</asp:ListItem>
                </asp:DropDownList></td></tr>
            <tr><td>饼图起始角度、缩放、首块偏移</td><td><asp:TextBox ID="tbAngle" runat="server" Text="0" /> <asp:TextBox ID="tbZoom" runat="server" Text="1" /> <asp:TextBox ID="tbOffset" runat="server" Text="0" /></td></tr>
            <tr><td>显示数值</td><td><asp:CheckBox ID="cboxShowFlag" runat="server" AutoPostBack="true" /></td></tr>
            <tr><td>数据的行数、列数</td><td><asp:TextBox ID="tbRow" runat="server" Text="3" /> <asp:TextBox ID="tbColumn" runat="server" Text="4" /></td></tr>
            <tr><td>数据（行以|分隔，格以,分隔；首行为类别，首列为系列）</td><td><asp:TextBox ID="tbData" runat="server" Width="400px" Text=",一月,二月,三月|收入,120,150,90|支出,80,95,70" /></td></tr>
        </table>
        <asp:Button ID="btnGen" runat="server" Text="生成" />
        <br />
        <asp:Image ID="Image1" runat="server" ImageUrl="Image.aspx" />
    </form>
</body>
</html>
