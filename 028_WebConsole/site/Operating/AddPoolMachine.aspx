<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_AddPoolMachine" %>
<div class="view" data-action="Operating/Action/AddPoolMachineAction.aspx" data-params="action=show">
<h2>Add Pool Machine</h2>
<p data-key="nodepath"></p>
</div>
