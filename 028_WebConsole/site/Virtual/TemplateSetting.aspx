<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_TemplateSetting" %>
