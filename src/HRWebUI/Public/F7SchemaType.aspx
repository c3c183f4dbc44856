<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Public.F7SchemaType" %>
<%@ Register TagPrefix="kde" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>新建文件夹</title>
    <script type="text/javascript">
        var m_dictReturn = false;
        // 关闭时把是否添加过文件夹返回给打开者
        window.addEventListener("unload", function () {
            window.returnValue = m_dictReturn;
            try {
                if (m_dictReturn && window.opener && window.opener.f7FolderAdded) {
                    window.opener.f7FolderAdded();
                }
            } catch (e) {
            }
        });
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div>名称：<asp:TextBox ID="txtSchemaTypeName" runat="server" MaxLength="100" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtSchemaTypeName" EnableClientScript="false" /></div>
        <div>代码：<asp:TextBox ID="txtSchemaTypeNumber" runat="server" MaxLength="100" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtSchemaTypeNumber" EnableClientScript="false" /></div>
        <div>说明：<asp:TextBox ID="txtDesc" runat="server" MaxLength="200" /></div>
        <asp:CheckBox ID="inputRepeat" runat="server" />
        <asp:Label ID="SuccessMsg" runat="server" />
        <input type="hidden" id="ParentNumber" runat="server" />
        <kde:KDErpButton ID="btn_sure_1" runat="server" OnClientClick="__doPostBack('lbsubmit', ''); return false;" />
        <kde:KDErpButton ID="imgBtnCancel" runat="server" OnClientClick="window.close(); return false;" />
        <asp:LinkButton ID="lbsubmit" runat="server" Text="" />
        <script type="text/javascript">
            <asp:Literal ID="lbscript" runat="server" />
        </script>
    </form>
</body>
</html>
