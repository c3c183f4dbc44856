<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Report.OrgEmpCountWithWeight" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>统计方式</title></head>
<body>
    <form id="form1" runat="server">
        <%-- 加权人数按组织单元统计：各期间每天在职人数的平均数，末列为各期间的平均；统计级次与时间单位在统计条件中选择 --%>
        按组织单元统计：各期间的加权人数为期间内每天在职人数的平均数，“加权平均人数”为各期间的平均。
    </form>
</body>
</html>
