<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Profile_Action_AddMonitorProfileAction" %>
