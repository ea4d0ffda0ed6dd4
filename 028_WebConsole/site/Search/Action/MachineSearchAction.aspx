<%@ Page Language="C#" AutoEventWireup="true" Inherits="Search_Action_MachineSearchAction" %>
