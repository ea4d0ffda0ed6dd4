<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_MainPage_Body" %>
<!DOCTYPE html>
<html>
<head>
<title>Console</title>
<base href="<%= ResolveUrl("~/") %>" />
<link rel="stylesheet" href="console.css" />
<script src="console.js"></script>
</head>
<body onload="openMainPage()">
<div id="top"></div>
<div id="tree"></div>
<div id="main"><div id="error"></div><div id="detail"></div></div>
</body>
</html>
