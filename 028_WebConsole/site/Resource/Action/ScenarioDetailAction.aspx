<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Action_ScenarioDetailAction" %>
