<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Report.SchemaOwnerAdd" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>添加拥有者</title>
    <script type="text/javascript" src="ReportLedger.js"></script>
    <script type="text/javascript">
        var pageReturnValue = false, schemaId = '<%= schemaId %>', ownerId = '<%= ownerId %>', rangesCode = '<%= RangesCode %>';
        // 拥有者：按类型（员工、职位、组织单元）在可授权的范围里选
        function pickOwner() {
            var kinds = ['employee', 'position', 'orgunit'];
            var url = '../Public/F7Select.aspx?SelectType=' + kinds[document.getElementById('ddlType').value] + '&CustomRootItemData=' + encodeURIComponent(rangesCode);
            pickItem(url, 'hdOwnerID', 'txtOwnerName', function () {
                if (document.getElementById('hdTypeID')) {
                    document.getElementById('hdTypeID').value = '';
                    document.getElementById('txtFavTypeName').value = '';
                }
            });
        }
        // 员工拥有者的个人收藏夹类别
        function pickFavType() {
            var owner = document.getElementById('hdOwnerID').value;
            if (!owner) { alert('请先选择拥有者！'); return; }
            pickItem('SchemeFavTypeTrees.aspx?ownerid=' + encodeURIComponent(owner), 'hdTypeID', 'txtFavTypeName');
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        方案：<asp:TextBox ID="txtSchemaName" runat="server" ReadOnly="true" />
        <asp:DropDownList ID="ddlType" runat="server" AutoPostBack="true">
            <asp:ListItem Value="0">员工</asp:ListItem>
            <asp:ListItem Value="1">职位</asp:ListItem>
            <asp:ListItem Value="2">组织单元</asp:ListItem>
        </asp:DropDownList>
        拥有者：<asp:TextBox ID="txtOwnerName" runat="server" /><a href="#" onclick="pickOwner(); return false;">选择</a>
        <input type="hidden" id="hdOwnerID" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <asp:Label ID="lbltype" runat="server" /><asp:TextBox ID="txtFavTypeName" runat="server" /><% if (txtFavTypeName.Visible) { %><a href="#" onclick="pickFavType(); return false;">选择</a><% } %>
        <input type="hidden" id="hdTypeID" runat="server" />
        <asp:LinkButton ID="lbSure" runat="server" />
        <kd:KDErpButton ID="btnSure" runat="server" OnClientClick="__doPostBack('lbSure', '');return false;" />
        <kd:KDErpButton ID="btnCancel" runat="server" OnClientClick="window.close();return false;" />
        <script type="text/javascript"><asp:Literal ID="ltscript" runat="server" /> window.returnValue = pageReturnValue; if (pageReturnValue && window.opener && window.opener.f7Picked) window.opener.f7Picked(pageReturnValue);</script>
    </form>
</body>
</html>
