<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_Action_ImageDetailAction" %>
