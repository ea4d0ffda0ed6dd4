<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_CustomObject_Action_CustomObjectDetailAction" %>
