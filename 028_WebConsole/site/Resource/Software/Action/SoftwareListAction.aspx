<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Software_Action_SoftwareListAction" %>
