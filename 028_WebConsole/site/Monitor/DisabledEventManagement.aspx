<%@ Page Language="C#" AutoEventWireup="true" Inherits="Monitor_DisabledEventManagement" %>
