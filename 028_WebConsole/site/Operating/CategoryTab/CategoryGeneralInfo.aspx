<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_CategoryTab_CategoryGeneralInfo" %>
