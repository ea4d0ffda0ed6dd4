<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_ErrorPage_403" %>
<div class="errorpage">
<h3>403</h3>
<div><%= Resources.Messages.Msg_Error_403 %></div>
</div>
