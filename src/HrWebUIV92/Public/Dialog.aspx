<%@ Page Language="C#" AutoEventWireup="false" Inherits="HrWebUIV92.Public.Dialog" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title><%= HttpUtility.HtmlEncode(title) %></title>
    <script type="text/javascript">
        // 模式窗口的外壳：在框架中打开参数url所指的本站页面（如F7Select.aspx），其选定的值经dialogReturn返回给打开者
        function dialogReturn(value) {
            window.returnValue = value;
            if (window.opener && window.opener.f7Picked) {
                window.opener.f7Picked(value);
            }
            window.close();
        }

        function dialogUrl() {
            var match = /[?&]url=([^&]*)/.exec(location.search);
            var url = match ? decodeURIComponent(match[1].replace(/\+/g, " ")) : "";
            return /^([a-z][a-z0-9+.\-]*:|\/\/|\\)/i.test(url) ? "about:blank" : url;
        }

        window.onload = function () {
            document.getElementById("content").src = dialogUrl() || "about:blank";
        };
    </script>
</head>
<body style="margin:0">
    <iframe id="content" name="content" src="about:blank" style="width:100%;height:560px;border:0"></iframe>
</body>
</html>
