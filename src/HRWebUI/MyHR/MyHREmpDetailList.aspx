<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.MyHR.MyHREmpDetailList" %>
<%@ Register TagPrefix="kd" Namespace="Kingdee.ERP.Web.UI.WebControls" Assembly="Stubs" %>
<%@ Register TagPrefix="kdg" Namespace="Kingdee.Web.UI.WebControls" Assembly="Stubs" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>我的下属</title>
<script type="text/javascript">
    // flag：0职员 1组织单元 2职位
    function f_OpenDetail(flag, id) {
        if (flag == 0) {
            window.open('MyHREmpDetail.aspx?emid=' + id);
        }
        else {
            window.open('MyHRSearchList.aspx?type=employee&nodetype=' + (flag == 1 ? 'orgunit' : 'position') + '&id=' + id + '&nodecode=&CustomRootItemData=&InParam=');
        }
    }
    function f_OpenPlan(id) { window.open('MyCurPlanRpt.aspx?EMID=' + id); }
    // 当前考核周期的考核目标：本程序中没有考核
    function f_OpenOpp(id) { }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <table id="tblMyInfo"><tr><%= _myInfoHTML %></tr></table>
        <kdg:KDGrid ID="kdGrid" runat="server">
            <Columns>
                <asp:BoundColumn DataField="EM_ID" Visible="false" />
                <asp:BoundColumn DataField="EmpName" />
                <asp:BoundColumn DataField="UnitName" />
                <asp:BoundColumn DataField="PosName" />
                <asp:BoundColumn DataField="Plan" />
                <asp:BoundColumn DataField="Opp" />
            </Columns>
        </kdg:KDGrid>
        <input type="hidden" id="hdFilter" runat="server" />
        <asp:LinkButton ID="lbQuery" runat="server" />
        <kd:KDErpButton ID="imgBtn1" runat="server" OnClientClick="window.close(); return false;" />
        <kd:KDErpButton ID="imgBtn2" runat="server" OnClientClick="window.close(); return false;" />
    </form>
</body>
</html>
