<%@ Page Language="C#" AutoEventWireup="true" Inherits="Monitor_EventDetail" %>
<div class="view">
<h2>Event Detail</h2>
<p data-key="nodepath"></p>
<table data-key="eventinfo" data-columns="Number|Job|Status|Accepted|Updated|Target"></table>
<p>Message: <span data-key="message" class="breakword"></span></p>
<h3>Actions</h3>
<table data-key="actionlist" data-columns="Summary|Status|Start|End"></table>
<h3>Log</h3>
<table data-key="loglist" data-columns="Date|Level|Message"></table>
</div>
