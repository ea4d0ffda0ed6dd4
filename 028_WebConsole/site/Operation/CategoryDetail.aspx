<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operation_CategoryDetail" %>
