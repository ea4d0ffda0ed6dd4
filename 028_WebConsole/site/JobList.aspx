<%@ Page Language="C#" AutoEventWireup="true" Inherits="JobList" %>
