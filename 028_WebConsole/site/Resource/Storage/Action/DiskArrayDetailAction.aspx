<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Storage_Action_DiskArrayDetailAction" %>
