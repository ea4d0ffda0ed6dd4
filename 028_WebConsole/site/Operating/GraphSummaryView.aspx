<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_GraphSummaryView" %>
