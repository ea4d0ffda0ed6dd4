<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Machine_MachineDelete" %>
<div class="view" data-action="Resource/Machine/Action/MachineDeleteAction.aspx">
<h2>Machine Delete</h2>
<p data-key="nodepath"></p>
</div>
