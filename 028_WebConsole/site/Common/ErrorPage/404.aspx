<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_ErrorPage_404" %>
<div class="errorpage">
<h3>404</h3>
<div><%= Resources.Messages.Msg_Error_404 %></div>
</div>
