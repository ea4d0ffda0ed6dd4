<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_NetworkDeviceList" %>
<div class="view">
<h2>Network Device List</h2>
<p data-key="nodepath"></p>
<button type="button" onclick="openSettingView('Resource/Network/NetworkSetting.aspx', null, { parameters: { action: 'add' } })">Add network</button>
<button type="button" onclick="openSettingView('Resource/Network/FirewallList.aspx')">Firewalls</button>
<button type="button" onclick="openSettingView('Resource/Network/LoadBalancerList.aspx')">Load balancers</button>
<button type="button" onclick="openSettingView('Resource/Network/RegisterNWDevice.aspx')">Register network devices</button>
</div>
