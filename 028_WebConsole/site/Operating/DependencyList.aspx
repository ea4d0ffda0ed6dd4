<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_DependencyList" %>
<div class="view" data-action="Operating/Action/DependencyListAction.aspx" data-params="action=show">
<h2>Dependencies</h2>
<p data-key="nodepath"></p>
<p>Rows a page: <span data-key="dependencypagesizecombobox" data-name="maxrow"></span></p>
<table data-key="dependencylisttable" data-columns="Name|Startup|Shutdown|Reboot|Evacuate VM|Edit" data-check></table>
<button type="button" data-act="delete" data-table="dependencylisttable" data-ids="deleteids" data-confirm="Delete the selected dependencies?">Delete</button>
<form data-act="add"><label>Name <input type="text" name="dependname" /></label> <button type="submit">Add</button></form>
</div>
