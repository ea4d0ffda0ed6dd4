<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_PortDetail" %>
<div class="view">
<h2>Port Detail</h2>
<p data-key="nodepath"></p>
<p>Port <span data-key="portname"></span> (<span data-key="porttype"></span>, <span data-key="bitrate"></span>), connection <span data-key="connection"></span>, tagged: <span data-key="tagged"></span></p>
<p>IP address <span data-key="ipaddress"></span>, MAC address <span data-key="macaddress"></span>; management status <span data-key="managedstatus"></span>, hardware status <span data-key="hardwarestatus"></span></p>
<p>Description: <span data-key="description"></span></p>
<h3>Connected machine</h3>
<table data-key="machinetable" data-columns="Machine|NIC|Power"></table>
</div>
