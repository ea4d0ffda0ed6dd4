<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Machine_MachineDelete" %>
<div class="view" data-action="Resource/Machine/Action/MachineDeleteAction.aspx">
<h2>Delete machines</h2>
<p data-key="nodepath"></p>
<p>Rows a page: <span data-key="displayCountCombBox" data-name="maxRow"></span></p>
<table data-key="machinelisttable" data-columns="Name|Status|Power|Address|IP address" data-check></table>
<button type="button" data-act="delete" data-table="machinelisttable" data-confirm="Delete the selected machines?" data-tree>Delete</button>
</div>
