<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Public.DialogPost" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title><%= HttpUtility.HtmlEncode(title) %></title>
    <script type="text/javascript">
        // 模式窗口的外壳：把数据范围（参数hdParam，或打开时给的dialogArguments）POST给参数url所指的本站页面，在框架中打开；
        // 其选定的值经dialogReturn返回给打开者
        function dialogReturn(value) {
            window.returnValue = value;
            if (window.opener && window.opener.f7Picked) {
                window.opener.f7Picked(value);
            }
            window.close();
        }

        function dialogParam(name) {
            var match = new RegExp("[?&]" + name + "=([^&]*)").exec(location.search);
            return match ? decodeURIComponent(match[1].replace(/\+/g, " ")) : "";
        }

        window.onload = function () {
            var url = dialogParam("url");
            if (!url || /^([a-z][a-z0-9+.\-]*:|\/\/|\\)/i.test(url)) {
                return;
            }
            var form = document.getElementById("post");
            form.action = url;
            form.hdParam.value = window.dialogArguments != null ? String(window.dialogArguments) : dialogParam("hdParam");
            form.submit();
        };
    </script>
</head>
<body style="margin:0">
    <form id="post" method="post" target="content" action="about:blank">
        <input type="hidden" name="hdParam" />
    </form>
    <iframe name="content" src="about:blank" style="width:100%;height:560px;border:0"></iframe>
</body>
</html>
