<%@ Page Language="C#" Inherits="HRWebUI.ErrHandle.EvateFlowNullErr" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>提示</title></head>
<body>
    <p>没有可用的考评流程。</p>
</body>
</html>
