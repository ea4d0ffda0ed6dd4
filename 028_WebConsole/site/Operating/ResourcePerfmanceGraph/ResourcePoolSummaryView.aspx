<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_ResourcePerfmanceGraph_ResourcePoolSummaryView" %>
