<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.F7Content" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<%@ Register TagPrefix="kde" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>F7</title>
    <script type="text/javascript" src="F7.js"></script>
    <script type="text/javascript">
        // 目标的引用、复制：记下方式后返回选定的目标
        function f7PickObjective(action) {
            document.getElementById("hdUnitObjectiveActionType").value = action;
            var host = f7Host();
            if (host) {
                host.f7Setting.objectiveAction = action;
            }
            return f7PickSelected("dgItemList");
        }
    </script>
</head>
<body onload="f7InitGrid('dgItemList')">
    <form id="form1" runat="server">
        <% if (isShowEmpInfor == "1" && (m_UnitName != null || m_PositionName != null)) { %>
        <div><%= HttpUtility.HtmlEncode(m_UnitName) %> <%= HttpUtility.HtmlEncode(m_PositionName) %></div>
        <% } %>
        <kd:KDGrid ID="dgItemList" runat="server" />
        <asp:Literal ID="ltgotopage" runat="server" />
        <asp:Image ID="img" runat="server" Visible="false" />
        <input type="hidden" id="hdSchemeID" runat="server" />
        <input type="hidden" id="hdUnitObjectiveActionType" runat="server" />
        <div style="<%= m_type != null && m_type.ToLower().EndsWith("objective") ? "" : "display:none" %>">
            <kde:KDErpButton ID="imgBtnSureRef" runat="server" OnClientClick="return f7PickObjective('ref');" />
            <kde:KDErpButton ID="imgBtnSureCopy" runat="server" OnClientClick="return f7PickObjective('copy');" />
            <kde:KDErpButton ID="imgBtnCancel" runat="server" OnClientClick="return f7CancelPick();" />
        </div>
        <kde:KDErpButton ID="imgsure" runat="server" OnClientClick="return f7PickSelected('dgItemList');" />
        <kde:KDErpButton ID="cancel" runat="server" OnClientClick="return f7CancelPick();" />
    </form>
</body>
</html>
