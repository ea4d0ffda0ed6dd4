<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_MainPage_Action_Login" %>
<% if (string.IsNullOrEmpty(Request["action"])) { %><!DOCTYPE html>
<html>
<head>
<title><%= Resources.Messages.Text_LoginTitle %></title>
<link rel="stylesheet" href="console.css" />
<script src="console.js"></script>
</head>
<body>
<form class="login" action="Login.aspx" method="post" onsubmit="return login(this)">
<h2><%= Resources.Messages.Text_LoginLabel %></h2>
<label for="userName"><%= Resources.Messages.Text_LoginName %></label>
<input type="text" id="userName" name="userName" />
<label for="password"><%= Resources.Messages.Text_Password %></label>
<input type="password" id="password" name="password" />
<p><input type="submit" value="Login" /></p>
<p id="loginerror" style="display:none"><%= Resources.Messages.Msg_Error_Login %></p>
<div id="error"></div>
</form>
</body>
</html>
<% } %>