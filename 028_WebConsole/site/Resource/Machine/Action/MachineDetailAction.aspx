<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Machine_Action_MachineDetailAction" %>
