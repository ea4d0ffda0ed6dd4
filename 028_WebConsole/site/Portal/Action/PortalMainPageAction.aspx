<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal_Action_PortalMainPageAction" %>
