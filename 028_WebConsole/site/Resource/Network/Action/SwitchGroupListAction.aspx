<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_Action_SwitchGroupListAction" %>
