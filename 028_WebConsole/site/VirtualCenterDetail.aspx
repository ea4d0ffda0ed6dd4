<%@ Page Language="C#" AutoEventWireup="true" Inherits="VirtualCenterDetail" %>
