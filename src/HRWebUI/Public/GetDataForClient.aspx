<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Public.GetDataForClient" %>
