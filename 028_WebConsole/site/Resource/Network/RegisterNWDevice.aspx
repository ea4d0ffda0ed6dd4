<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_RegisterNWDevice" %>
<div class="view" data-action="Resource/Network/Action/RegisterNWDeviceAction.aspx" data-params="action=Firewall">
<h2>Register network devices</h2>
<p data-key="nodepath"></p>
<p data-key="memo"></p>
<p>Devices: <select onchange="var view = viewOf(this); view.params.action = this.value; runAction(view, {})"><option value="Firewall">Firewalls</option><option value="LoadBalancer">Load balancers</option><option value="GeneralSwitch">Switches</option><option value="SwitchBlade">Switch blades</option><option value="Other">Other network devices</option></select></p>
<p>Rows a page: <span data-key="displayCountCombBox"></span></p>
<table data-key="unmanagednwdevicelisttable" data-check data-columns="Name|Address"></table>
<button type="button" data-act="register" data-table="unmanagednwdevicelisttable" data-ids="unmanagednwdevicelisttable-checkbox" data-show data-tree>Register</button>
</div>
