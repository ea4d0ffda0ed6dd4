<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_GroupTab_SubResourcePool" %>
