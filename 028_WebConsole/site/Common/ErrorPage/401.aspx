<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_ErrorPage_401" %>
<div class="errorpage">
<h3>401</h3>
<div><%= Resources.Messages.Msg_Error_401 %></div>
</div>
