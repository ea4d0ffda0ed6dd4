<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_FirewallList" %>
<div class="view" data-action="Resource/Network/Action/FirewallListAction.aspx" data-params="action=show">
<h2>Firewall List</h2>
<p data-key="nodepath"></p>
<p>Rows a page: <span data-key="firewallcount" data-name="pagesizes"></span></p>
<table data-key="firewalltable" data-check data-columns="Name|Address|Model|Edit"></table>
<button type="button" data-act="collectfirewall">Collect</button>
<button type="button" data-act="releasefirewall" data-table="firewalltable" data-ids="nwdeviceIds" data-confirm="Release the selected firewalls?" data-tree>Release</button>
<button type="button" onclick="openSettingView('Resource/Network/RegisterNWDevice.aspx', null, { parameters: { action: 'Firewall' } })">Register</button>
<button type="button" onclick="openSettingView('Resource/Network/FirewallAdd.aspx', null, { parameters: { action: 'show' } })">Add</button>
<h3>Firewall profiles</h3>
<table data-key="fwprofiletable" data-check data-columns="Name|Protocol|Source|Port|Destination|Port|Handling|Edit"></table>
<button type="button" onclick="openSettingView('Resource/Network/FirewallProfileAdd.aspx', null, { parameters: { action: 'add' } })">Add</button>
<button type="button" data-act="deletefwProfile" data-table="fwprofiletable" data-ids="fwprofileIds" data-confirm="Delete the selected firewall profiles?">Delete</button>
</div>
