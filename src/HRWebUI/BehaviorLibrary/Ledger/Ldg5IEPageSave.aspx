<%@ Page Language="C#" AutoEventWireup="false" Inherits="HRWebUI.BehaviorLibrary.Ledger.Ldg5IEPageSave" %>
