<%@ Page Language="C#" AutoEventWireup="true" Inherits="BaseInfoAction" %>
