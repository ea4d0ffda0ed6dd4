<%@ Page Language="C#" AutoEventWireup="true" Inherits="VirtualSummary" %>
