<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.Report.StatAnalysisReportPicture" %>
