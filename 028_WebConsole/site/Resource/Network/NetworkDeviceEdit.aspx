<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_NetworkDeviceEdit" %>
<div class="view" data-action="Resource/Network/Action/NetworkDeviceEditAction.aspx">
<h2>Network device</h2>
<p data-key="nodepath"></p>
<p><span data-key="name"></span> <span data-key="type" hidden></span> <span data-key="ip"></span></p>
<form data-act="editunknown" data-show data-tree>
<p><label>Model name <input type="text" name="pname" data-key="pname" /></label></p>
<p><label>Description <input type="text" name="description" data-key="description" /></label></p>
<!-- Opened by edit (a device by its id) or editfirewall (a firewall by nwdeviceId, saved by savefirewall); the others save by their type:
a switch (2), a switch blade (3), a load balancer (4); a distributed virtual switch (7) keeps its model name: only its description is saved. -->
<button type="submit" onclick="var v = viewOf(this); this.form.setAttribute('data-act', v.params.action == 'editfirewall' ? 'savefirewall'
 : { 2: 'editswitch', 3: 'editswitchBlade', 4: 'editloadBalancer', 7: 'editdistributedvirtualswitch' }[v.querySelector('[data-key=type]').textContent] || 'editunknown')">Save</button>
</form>
</div>
