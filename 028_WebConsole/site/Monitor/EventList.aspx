<%@ Page Language="C#" AutoEventWireup="true" Inherits="Monitor_EventList" %>
<div class="view">
<h2>Event List</h2>
<p data-key="nodepath"></p>
</div>
