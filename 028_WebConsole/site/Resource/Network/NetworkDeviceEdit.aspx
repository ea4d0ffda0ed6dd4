<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_NetworkDeviceEdit" %>
<div class="view" data-action="Resource/Network/Action/NetworkDeviceEditAction.aspx" data-params="action=edit&amp;nwdeviceId={id}">
<h2>Network device</h2>
<p data-key="nodepath"></p>
<p><span data-key="name"></span> <span data-key="type"></span> <span data-key="ip"></span></p>
<form data-act="editunknown" data-tree>
<p><label>Name <input type="text" name="pname" data-key="pname" /></label></p>
<p><label>Description <input type="text" name="description" data-key="description" /></label></p>
<button type="submit">Save</button>
</form>
</div>
