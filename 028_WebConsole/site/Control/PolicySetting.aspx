<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_PolicySetting" %>
