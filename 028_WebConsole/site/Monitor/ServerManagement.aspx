<%@ Page Language="C#" AutoEventWireup="true" Inherits="Monitor_ServerManagement" %>
<div class="view">
<h2>Server Management</h2>
<p data-key="nodepath"></p>
</div>
