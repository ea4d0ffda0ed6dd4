<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_AddPoolMachine" %>
<div class="view" data-action="Operating/Action/AddPoolMachineAction.aspx" data-params="action=show">
<h2>Add machines to the pool</h2>
<p data-key="nodepath"></p>
<form>
<p>Model: <span data-key="modelcombobox" data-name="modelid" data-value="id" data-change="action=modelchanged&amp;modelid={modelid}"></span></p>
<p>Rows a page: <span data-key="pagesizescombobox" data-name="pagesize"></span></p>
<table data-key="machinelisttable" data-columns="Name|Status|Power|Address|IP address" data-check></table>
<button type="button" data-act="submit" data-table="machinelisttable" data-ids="machineids">Add</button>
</form>
</div>
