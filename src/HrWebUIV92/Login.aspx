<%@ Page Language="C#" Inherits="HrWebUIV92.Login" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>人力资源系统 - 登录</title>
    <script type="text/javascript">
        function KDMsgBox(path, type, info) {
            var box = document.getElementById("msgBox");
            box.innerText = info.title + "：" + info.msg;
            box.style.display = "block";
        }
        function ShowMessage(title, msg) {
            KDMsgBox("", "", { title: title, msg: msg });
        }
        function SetLanguage(sel) {
            document.getElementById("hdLanguageType").value = sel.value;
        }
        // 集成账号登录：门户把通行证放在登录页地址的passport参数里；登录前向Public/VerifyPassport.aspx
        // 验证它（所选账套经cookie hrdbid2传过去），把答复的宿主平台用户填进hdK3User
        function VerifyPassport() {
            var mode = document.querySelector("input[name=rbLoginMode]:checked");
            if (!mode || mode.value != "<%= LoginFromPassport %>") {
                return true;
            }
            var m = /[?&]passport=([^&]*)/i.exec(location.search);
            var passport = m ? decodeURIComponent(m[1].replace(/\+/g, " ")) : "";
            passport = passport.replace(/=/g, "*equal*").replace(/&/g, "*and*").replace(/\+/g, "*plus*");
            document.cookie = "hrdbid2=" + document.getElementById("ddlDatabases").value + "; path=/";
            var xhr = new XMLHttpRequest();
            xhr.open("GET", "Public/VerifyPassport.aspx?passport=" + encodeURIComponent(passport), false);
            xhr.send(null);
            var answer = xhr.responseText.split("*sp*");
            if (xhr.status != 200 || answer[0] == "") {
                ShowMessage("登录失败", "当前用户未通过单点登录验证，无法访问HR Web平台！");
                return false;
            }
            document.getElementById("hdK3User").value = answer[0];
            var userName = document.getElementById("txtUserName");
            if (userName.value == "") {
                userName.value = answer.length > 1 && answer[1] != "" ? answer[1] : answer[0];
            }
            return true;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div class="logo <%= GetLogo() %>"></div>
        <div id="msgBox" style="display:none;color:#c00"></div>
        <div class="errinfo"><asp:Literal ID="errInfo" runat="server" /></div>
        <table>
            <tr><td>账套</td><td><asp:DropDownList ID="ddlDatabases" runat="server" /></td></tr>
            <tr><td>用户名</td><td><asp:TextBox ID="txtUserName" runat="server" /></td></tr>
            <tr><td>密码</td><td><asp:TextBox ID="UserPwd" runat="server" TextMode="Password" /></td></tr>
            <tr><td>验证码</td><td><asp:TextBox ID="txtValidate" runat="server" /><img src="Public/ValidatePic.aspx" alt="" /></td></tr>
            <tr><td>语言</td><td>
                <select id="selLanguage" onchange="SetLanguage(this)">
                    <option value="zh-CHS">简体中文</option>
                    <option value="zh-CHT">繁體中文</option>
                    <option value="en">English</option>
                </select></td></tr>
            <tr><td>登录方式</td><td>
                <input type="radio" name="rbLoginMode" value="<%= LoginFromK3User %>" checked="checked" />用户名
                <input type="radio" name="rbLoginMode" value="<%= LoginFromPassport %>" />集成账号
                <input type="radio" name="rbLoginMode" value="<%= LoginFromRegion %>" />域账号</td></tr>
        </table>
        <input type="submit" id="Image1" runat="server" />
        <asp:LinkButton ID="lbRefreshDataSource" runat="server">刷新账套</asp:LinkButton>
        <asp:LinkButton ID="lbReset" runat="server">重置</asp:LinkButton>
        <asp:LinkButton ID="lbRefresh" runat="server" Visible="false" />
        <% if ("1".Equals(ViewState["IsResetPassword"])) { %>
        <fieldset>
            <legend>取回密码</legend>
            身份ID <asp:TextBox ID="txtUniqueNum" runat="server" />
            邮箱 <asp:TextBox ID="txtBackEmail" runat="server" />
            <input type="submit" id="imageBackPwd" runat="server" />
        </fieldset>
        <% } %>
        <input type="hidden" id="txtWorkstation" runat="server" />
        <input type="hidden" id="hdLanguageType" runat="server" value="zh-CHS" />
        <input type="hidden" id="hdLoginCmpNumber" runat="server" />
        <input type="hidden" id="hdLoginCmpPwd" runat="server" />
        <input type="hidden" id="hdDisplayType" runat="server" />
        <input type="hidden" id="hdK3User" runat="server" />
        <input type="hidden" id="hdLoginSystem" runat="server" />
        <div class="license"><%= ViewState["LicenseCompany"] %></div>
        <script type="text/javascript">
            var IsLoginAutomatical = "<%= IsLoginAutomatical %>";
            var PassportServerURL = "<%= PassportServerURL %>";
            var ImageURL = "<%= GetImageURL() %>";
            <asp:Literal ID="ltscript" runat="server" />
            document.getElementById("Image1").onclick = VerifyPassport;
        </script>
    </form>
</body>
</html>
