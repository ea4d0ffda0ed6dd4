<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_User_Action_AddUserAction" %>
