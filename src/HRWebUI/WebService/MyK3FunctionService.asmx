<%@ WebService Language="C#" Class="HRWebUI.WebService.MyK3FunctionService, HrWeb" %>
