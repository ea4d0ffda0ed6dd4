<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_SwitchDetail" %>
<div class="view" data-action="Resource/Network/Action/SwitchDetailAction.aspx" data-params="action=show">
<h2>Switch Detail</h2>
<p data-key="nodepath"></p>
<table data-key="baseinformationtable"></table>
<button type="button" onclick="openSettingView('Resource/Network/NetworkDeviceEdit.aspx', null, { parameters: { action: 'edit', id: viewOf(this).params.id } })">Edit</button>
<h3>Ports</h3>
<table data-key="porttable" data-columns="Port|Connected machine|Tagged||"></table>
<h3>VLANs</h3>
<table data-key="vlantable" data-columns="Name|Port group type|VLAN type|VLAN ID|Edit"></table>
<h3>Private VLANs</h3>
<table data-key="privatevlantable" data-columns="Primary ID|Secondary ID|Type|Edit"></table>
</div>
