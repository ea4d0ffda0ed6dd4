<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_ConsolePageAction_MachineConsoleAction" %>
