<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_User_UserList" %>
