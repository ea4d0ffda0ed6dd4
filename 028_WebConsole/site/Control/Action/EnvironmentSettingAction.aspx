<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_Action_EnvironmentSettingAction" %>
