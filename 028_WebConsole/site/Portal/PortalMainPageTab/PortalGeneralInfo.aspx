<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal_PortalMainPageTab_PortalGeneralInfo" %>
