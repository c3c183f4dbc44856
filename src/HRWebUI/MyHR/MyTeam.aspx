<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.MyHR.MyTeam" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>我的团队</title>
<style type="text/css">.member { display: inline-block; width: 120px; vertical-align: top; } .member span { display: block; }</style>
<script type="text/javascript">
    var isAutoShow = '<%= IsAutoShow %>';
    var existTeamMember = '<%= _ExistTeamMember %>';
    var emid = '<%= _EMID %>';
    var empCount = <%= EmpCount %>;
    function f_EmployeeClick(id) { window.open('MyHREmpDetail.aspx?emid=' + id); }
    function f_PosClick(id) { window.open('MyHRSearchList.aspx?type=employee&nodetype=position&id=' + id + '&nodecode=&CustomRootItemData=&InParam='); }
    function f_UnitClick(id) { window.open('MyHRSearchList.aspx?type=employee&nodetype=orgunit&id=' + id + '&nodecode=&CustomRootItemData=&InParam='); }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <a href="MyTeamSetting.aspx">我的团队设置</a>
        <div class="member"><asp:Image ID="Image1" runat="server" ImageUrl="../HumanManage/Photos/none.gif" /><input type="hidden" id="ID1" runat="server" />
            <asp:Label ID="Label11" runat="server" /><asp:Label ID="Label12" runat="server" /><asp:Label ID="Label13" runat="server" /></div>
        <div class="member"><asp:Image ID="Image2" runat="server" ImageUrl="../HumanManage/Photos/none.gif" /><input type="hidden" id="ID2" runat="server" />
            <asp:Label ID="Label21" runat="server" /><asp:Label ID="Label22" runat="server" /><asp:Label ID="Label23" runat="server" /></div>
        <div class="member"><asp:Image ID="Image3" runat="server" ImageUrl="../HumanManage/Photos/none.gif" /><input type="hidden" id="ID3" runat="server" />
            <asp:Label ID="Label31" runat="server" /><asp:Label ID="Label32" runat="server" /><asp:Label ID="Label33" runat="server" /></div>
        <div class="member"><asp:Image ID="Image4" runat="server" ImageUrl="../HumanManage/Photos/none.gif" /><input type="hidden" id="ID4" runat="server" />
            <asp:Label ID="Label41" runat="server" /><asp:Label ID="Label42" runat="server" /><asp:Label ID="Label43" runat="server" /></div>
        <div class="member"><asp:Image ID="Image5" runat="server" ImageUrl="../HumanManage/Photos/none.gif" /><input type="hidden" id="ID5" runat="server" />
            <asp:Label ID="Label51" runat="server" /><asp:Label ID="Label52" runat="server" /><asp:Label ID="Label53" runat="server" /></div>
        <div class="member"><asp:Image ID="Image6" runat="server" ImageUrl="../HumanManage/Photos/none.gif" /><input type="hidden" id="ID6" runat="server" />
            <asp:Label ID="Label61" runat="server" /><asp:Label ID="Label62" runat="server" /><asp:Label ID="Label63" runat="server" /></div>
        <div class="member"><asp:Image ID="Image7" runat="server" ImageUrl="../HumanManage/Photos/none.gif" /><input type="hidden" id="ID7" runat="server" />
            <asp:Label ID="Label71" runat="server" /><asp:Label ID="Label72" runat="server" /><asp:Label ID="Label73" runat="server" /></div>
        <div class="member"><asp:Image ID="Image8" runat="server" ImageUrl="../HumanManage/Photos/none.gif" /><input type="hidden" id="ID8" runat="server" />
            <asp:Label ID="Label81" runat="server" /><asp:Label ID="Label82" runat="server" /><asp:Label ID="Label83" runat="server" /></div>
        <div class="member"><asp:Image ID="Image9" runat="server" ImageUrl="../HumanManage/Photos/none.gif" /><input type="hidden" id="ID9" runat="server" />
            <asp:Label ID="Label91" runat="server" /><asp:Label ID="Label92" runat="server" /><asp:Label ID="Label93" runat="server" /></div>
        <div class="member"><asp:Image ID="Image10" runat="server" ImageUrl="../HumanManage/Photos/none.gif" /><input type="hidden" id="ID10" runat="server" />
            <asp:Label ID="Label101" runat="server" /><asp:Label ID="Label102" runat="server" /><asp:Label ID="Label103" runat="server" /></div>
        <div class="member"><asp:Image ID="Image11" runat="server" ImageUrl="../HumanManage/Photos/none.gif" /><input type="hidden" id="ID11" runat="server" />
            <asp:Label ID="Label111" runat="server" /><asp:Label ID="Label112" runat="server" /><asp:Label ID="Label113" runat="server" /></div>
        <div class="member"><asp:Image ID="Image12" runat="server" ImageUrl="../HumanManage/Photos/none.gif" /><input type="hidden" id="ID12" runat="server" />
            <asp:Label ID="Label121" runat="server" /><asp:Label ID="Label122" runat="server" /><asp:Label ID="Label123" runat="server" /></div>
        <div class="member"><asp:Image ID="Image13" runat="server" ImageUrl="../HumanManage/Photos/none.gif" /><input type="hidden" id="ID13" runat="server" />
            <asp:Label ID="Label131" runat="server" /><asp:Label ID="Label132" runat="server" /><asp:Label ID="Label133" runat="server" /></div>
        <div class="member"><asp:Image ID="Image14" runat="server" ImageUrl="../HumanManage/Photos/none.gif" /><input type="hidden" id="ID14" runat="server" />
            <asp:Label ID="Label141" runat="server" /><asp:Label ID="Label142" runat="server" /><asp:Label ID="Label143" runat="server" /></div>
        <div class="member"><asp:Image ID="Image15" runat="server" ImageUrl="../HumanManage/Photos/none.gif" /><input type="hidden" id="ID15" runat="server" />
            <asp:Label ID="Label151" runat="server" /><asp:Label ID="Label152" runat="server" /><asp:Label ID="Label153" runat="server" /></div>
        <div class="member"><asp:Image ID="Image16" runat="server" ImageUrl="../HumanManage/Photos/none.gif" /><input type="hidden" id="ID16" runat="server" />
            <asp:Label ID="Label161" runat="server" /><asp:Label ID="Label162" runat="server" /><asp:Label ID="Label163" runat="server" /></div>
        <div class="member"><asp:Image ID="Image17" runat="server" ImageUrl="../HumanManage/Photos/none.gif" /><input type="hidden" id="ID17" runat="server" />
            <asp:Label ID="Label171" runat="server" /><asp:Label ID="Label172" runat="server" /><asp:Label ID="Label173" runat="server" /></div>
        <div class="member"><asp:Image ID="Image18" runat="server" ImageUrl="../HumanManage/Photos/none.gif" /><input type="hidden" id="ID18" runat="server" />
            <asp:Label ID="Label181" runat="server" /><asp:Label ID="Label182" runat="server" /><asp:Label ID="Label183" runat="server" /></div>
        <div class="member"><asp:Image ID="Image19" runat="server" ImageUrl="../HumanManage/Photos/none.gif" /><input type="hidden" id="ID19" runat="server" />
            <asp:Label ID="Label191" runat="server" /><asp:Label ID="Label192" runat="server" /><asp:Label ID="Label193" runat="server" /></div>
        <div class="member"><asp:Image ID="Image20" runat="server" ImageUrl="../HumanManage/Photos/none.gif" /><input type="hidden" id="ID20" runat="server" />
            <asp:Label ID="Label201" runat="server" /><asp:Label ID="Label202" runat="server" /><asp:Label ID="Label203" runat="server" /></div>
        <%= initLabel %>
    </form>
</body>
</html>
