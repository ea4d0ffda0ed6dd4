<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_AddVMSGroup" %>
<div class="view" data-action="Operating/Action/AddVMSGroupAction.aspx" data-params="action=show">
<h2>Add VMSGroup</h2>
<p data-key="nodepath"></p>
<form data-act="addVMSGroup">
<p><label>Name <input type="text" name="groupname" data-key="groupname" /></label></p>
<p>Hosts:</p>
<div data-key="tree" data-name="treeItemid" data-check></div>
<button type="submit">Add</button>
</form>
</div>
