<%@ Page Language="C#" Inherits="HRWebUI.BehaviorLibrary.Ledger.Ldg5IEPageSave" %>
