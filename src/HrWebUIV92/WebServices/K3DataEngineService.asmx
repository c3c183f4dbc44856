<%@ WebService Language="C#" Class="HrWebUIV92.WebServices.K3DataEngineService" %>
