<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_MainPage_Action_DetailAction" %>
