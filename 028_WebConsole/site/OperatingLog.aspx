<%@ Page Language="C#" AutoEventWireup="true" Inherits="OperatingLog" %>
