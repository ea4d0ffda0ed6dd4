<%@ Page Language="C#" AutoEventWireup="true" Inherits="Monitor_Action_DisabledEventManagementAction" %>
