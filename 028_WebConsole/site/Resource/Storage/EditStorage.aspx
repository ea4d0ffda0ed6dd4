<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Storage_EditStorage" %>
<div class="view" data-action="Resource/Storage/Action/EditStorageAction.aspx">
<h2>Register disk arrays</h2>
<p data-key="nodepath"></p>
<p>Rows a page: <span data-key="rowsdata" data-name="maxRow"></span></p>
<table data-key="diskarrylist" data-check></table>
<button type="button" data-act="register" data-table="diskarrylist" data-ids="diskarraylist-checkbox" data-tree>Register</button>
<button type="button" data-act="delete" data-table="diskarrylist" data-confirm="Delete the selected disk arrays?" data-tree>Delete</button>
</div>
