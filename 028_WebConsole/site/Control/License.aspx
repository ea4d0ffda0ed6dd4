<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_License" %>
<div class="view" data-action="Control/Action/LicenseAction.aspx" data-params="action=show">
<h2>License</h2>
<p data-key="nodepath"></p>
<table data-key="mediainfotable"></table>
<table data-key="editioninfotable"></table>
<table data-key="licensedetailinfolisttable" data-check></table>
<button type="button" data-act="deletelicense" data-table="licensedetailinfolisttable" data-confirm="Delete the selected licenses?">Delete</button>
<form data-act="addlicense"><input type="text" name="licensekey" /> <button type="submit">Add license</button></form>
<table data-key="managenumbertable"></table>
</div>
