<%@ Page Language="C#" AutoEventWireup="true" Inherits="HRWebUI.HrModules.PortalAccess" %>
