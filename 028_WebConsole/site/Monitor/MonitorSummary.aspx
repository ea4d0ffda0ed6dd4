<%@ Page Language="C#" AutoEventWireup="true" Inherits="Monitor_MonitorSummary" %>
