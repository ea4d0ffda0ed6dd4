<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Machine_ResourceGroupSetting" %>
<div class="view" data-action="Resource/Machine/Action/ResourceGroupSettingAction.aspx" data-params="action=addgroup">
<h2>Group or rack</h2>
<p data-key="nodepath"></p>
<form data-act="addgroup" data-tree>
<p><label>Name <input type="text" name="name" /></label></p>
<p><label>Description <input type="text" name="description" /></label></p>
<input type="hidden" name="submit" value="true" />
<button type="submit">Add group</button>
<button type="button" data-act="addrack" data-tree>Add rack</button>
</form>
</div>
