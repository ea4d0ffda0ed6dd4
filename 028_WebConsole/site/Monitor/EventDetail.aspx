<%@ Page Language="C#" AutoEventWireup="true" Inherits="Monitor_EventDetail" %>
<div class="view">
<h2>Event Detail</h2>
<p data-key="nodepath"></p>
</div>
