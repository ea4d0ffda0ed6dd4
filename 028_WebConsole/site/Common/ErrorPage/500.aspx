<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_ErrorPage_500" %>
<div class="errorpage">
<h3>500</h3>
<div id="errorpagecontent" runat="server"><div id="errorpagemessage" runat="server"></div></div>
</div>
