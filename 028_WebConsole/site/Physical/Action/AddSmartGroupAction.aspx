<%@ Page Language="C#" AutoEventWireup="true" Inherits="Physical_Action_AddSmartGroupAction" %>
