<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_NetworkDeviceEdit" %>
<div class="view" data-action="Resource/Network/Action/NetworkDeviceEditAction.aspx" data-params="action=edit&amp;nwdeviceId={id}">
<h2>Network device</h2>
<p data-key="nodepath"></p>
<p><span data-key="name"></span> <span data-key="type"></span> <span data-key="ip"></span></p>
<form data-act="editunknown" data-tree>
<p><label>Name <input type="text" name="pname" data-key="pname" /></label></p>
<p><label>Description <input type="text" name="description" data-key="description" /></label></p>
<!-- A distributed virtual switch (type 7) keeps its model name: only its description is saved. -->
<button type="submit" onclick="this.form.setAttribute('data-act', viewOf(this).querySelector('[data-key=type]').textContent == '7' ? 'editdistributedvirtualswitch' : 'editunknown')">Save</button>
</form>
</div>
