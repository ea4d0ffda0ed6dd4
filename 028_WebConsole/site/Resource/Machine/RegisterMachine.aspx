<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Machine_RegisterMachine" %>
<div class="view" data-action="Resource/Machine/Action/RegisterMachineAction.aspx" data-params="action=showunmanagedmachine">
<h2>Register Machine</h2>
<p data-key="nodepath"></p>
</div>
