<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_MachineAccountSetting_Action" %>
