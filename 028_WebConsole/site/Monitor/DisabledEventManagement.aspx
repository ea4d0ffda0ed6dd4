<%@ Page Language="C#" AutoEventWireup="true" Inherits="Monitor_DisabledEventManagement" %>
<div class="view">
<h2>Disabled Event Management</h2>
<p data-key="nodepath"></p>
</div>
