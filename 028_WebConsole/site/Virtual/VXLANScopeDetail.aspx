<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VXLANScopeDetail" %>
<div class="view" data-action="Virtual/Action/VXLANScopeDetailAction.aspx" data-params="action=show">
<h2>VXLAN scope</h2>
<p data-key="nodepath"></p>
<table data-key="VXLANScopeBasictableData"></table>
<p>Rows a page: <span data-key="VXLANpagesizes" data-name="vxlanpagesize"></span></p>
<table data-key="VXLANtable" data-check></table>
<button type="button" data-act="deleteVXLAN" data-table="VXLANtable" data-ids="rowsid" data-confirm="Delete the selected VXLANs?">Delete</button>
<form data-act="addVXLAN">
<p><label>Name <input type="text" name="addname" /></label>
<label>Description <input type="text" name="addDestination" /></label></p>
<p data-key="AddArgumentException"></p>
<button type="submit">Add</button>
</form>
</div>
