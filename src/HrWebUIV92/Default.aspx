<%@ Page Language="C#" Inherits="HrWebUIV92._Default" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>人力资源系统</title>
    <script type="text/javascript">
        var sysId = <%= m_sysId %>;
        var planStatus = "<%= m_planStatus %>";
        var pwdDeadStatus = "<%= UserPWDDeadStatus %>";
        var pwdExpiredDays = <%= PwdExpiredDays %>;
        var isJlrCCUser = <%= IsExistedJlrRightCCUser() ? "true" : "false" %>;
        if (pwdDeadStatus == "NOTSET" && pwdExpiredDays > 0 && pwdExpiredDays <= 7) {
            window.status = "密码将在" + pwdExpiredDays + "天后过期";
        }
    </script>
</head>
<frameset rows="60,*" frameborder="0">
    <frame name="banner" src="banner.aspx" scrolling="no" />
    <frameset cols="200,*" frameborder="0">
        <frame name="menu" src="NavMenuSubSys.aspx?sysId=<%= m_sysId %>" />
        <frame name="main" src="Public/_Default.aspx" />
    </frameset>
</frameset>
</html>
