<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_Action_GroupTabAction_GeneralInfoAction" %>
