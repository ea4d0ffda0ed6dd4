<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_SystemResourceRoot" %>
