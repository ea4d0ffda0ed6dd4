<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VMConsole" %>
<div class="view" data-action="Virtual/Action/VMConsoleAction.aspx" data-params="action=show">
<h2>VMConsole</h2>
<p data-key="nodepath"></p>
</div>
