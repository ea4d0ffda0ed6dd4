<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VMConsole" %>
<div class="view" data-action="Virtual/Action/VMConsoleAction.aspx" data-params="action=show">
<h2>VM console</h2>
<p data-key="nodepath"></p>
<div class="tabs"><a href="#" data-view="Common/ConsolePage/MachineConsole.aspx">Console</a></div>
<div class="tabbody"></div>
</div>
