<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.MessageCenter.BizInfoList" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>我的申请</title></head>
<body>
    <form id="form1" runat="server">
        <asp:RadioButton ID="rbRuning" runat="server" GroupName="state" Checked="true" AutoPostBack="true" />
        <asp:RadioButton ID="rbNotRuning" runat="server" GroupName="state" AutoPostBack="true" />
        <asp:RadioButton ID="rbAll" runat="server" GroupName="state" AutoPostBack="true" />
        <input type="checkbox" id="chkFilter" runat="server" />最近 <input type="text" id="txtFilter" runat="server" size="4" /> 条
        <asp:LinkButton ID="lbnFilter" runat="server">查询</asp:LinkButton>
        <input type="hidden" id="hdFilter" runat="server" />
        <kd:KDGrid ID="dgItemList" runat="server">
            <Columns>
                <asp:TemplateColumn><ItemTemplate><input type="checkbox" name="chkItem" value="<%# Eval("ID") %>" /></ItemTemplate></asp:TemplateColumn>
                <asp:BoundColumn DataField="FServiceName" />
                <asp:BoundColumn DataField="Name" />
                <asp:BoundColumn DataField="FInitiatorName" />
                <asp:BoundColumn DataField="CreatTime" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                <asp:BoundColumn DataField="ProcessName" />
                <asp:BoundColumn DataField="FCompleteDateTime" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                <asp:BoundColumn DataField="LastStatus" />
                <asp:BoundColumn DataField="FullName" />
            </Columns>
        </kd:KDGrid>
    </form>
</body>
</html>
