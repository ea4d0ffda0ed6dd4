<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Machine_RegisterMachine" %>
<div class="view" data-action="Resource/Machine/Action/RegisterMachineAction.aspx" data-params="action=showunmanagedmachine&amp;parentid={id}">
<h2>Register machines</h2>
<p data-key="nodepath"></p>
<p>Rows a page: <span data-key="displayCountCombBox" data-name="maxRow"></span></p>
<table data-key="unmanagedmachinelisttable" data-columns="Name|Status|Power|Address|IP address" data-check></table>
<button type="button" data-act="register" data-table="unmanagedmachinelisttable" data-ids="unmanagedmachinelisttable-checkbox" data-tree>Register</button>
</div>
