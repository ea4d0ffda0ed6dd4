<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Software_TemplateDetailAction" %>
