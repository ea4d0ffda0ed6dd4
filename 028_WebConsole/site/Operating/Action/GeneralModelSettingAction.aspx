<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_Action_GeneralModelSettingAction" %>
