<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Storage_StorageList" %>
