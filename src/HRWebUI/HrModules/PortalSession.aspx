<%@ Page Language="C#" Inherits="HRWebUI.HrModules.PortalSession" %>
