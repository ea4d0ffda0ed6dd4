<%@ Page Language="C#" AutoEventWireup="true" Inherits="Search_MachineSearch" %>
