<%@ Page Language="C#" Inherits="HRWebUI.HrModules.PortalAccess" %>
