<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_ErrorPage_500" %>
<!DOCTYPE html>
<html><head><title>500</title></head>
<body><div id="errorpagecontent" runat="server"><div id="errorpagemessage" runat="server"></div></div></body></html>
