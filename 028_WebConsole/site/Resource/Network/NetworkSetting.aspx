<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_NetworkSetting" %>
<div class="view" data-action="Resource/Network/Action/NetworkSettingAction.aspx">
<h2>Network Setting</h2>
<p data-key="nodepath"></p>
<p data-key="memo"></p>
<form data-act="save" data-show>
<input type="hidden" name="actiontype" data-key="action" />
<input type="hidden" name="networkId" data-key="networkId" />
<p><label>Name <input type="text" name="networkname" data-key="networkname" /></label></p>
<p><label>Description <input type="text" name="description" data-key="description" /></label></p>
<p><label>Tag <input type="text" name="tag" data-key="tag" /></label></p>
<p>Use: <select name="publicType"><option value="Shared">Shared</option><option value="Dedicated">Dedicated</option></select>
 group (dedicated): <span data-key="selectedgroupCombox" data-name="groupId" data-change=""></span></p>
<h3>VLANs</h3>
<table data-key="vlanlisttable"></table>
<p onchange="chooseVlan(event.target)"><button type="button" onclick="showVlanMenus(this)">Choose a switch's VLAN</button>
 <span data-key="switchcombobox" data-change=""></span> <span data-key="vlancombobox" data-change=""></span> <span data-key="vlanidcombobox" data-change=""></span></p>
<fieldset name="vlandefs" data-join="|" data-encode data-rows="vlanlisttable"><legend>VLAN</legend>
<label>Switch <input type="text" placeholder="its name; none for all" data-key="switchname" /></label>
<select><option value="AllPhysicalSwitch">All physical switches</option><option value="GeneralSwitch">Switch</option><option value="SwitchBlade">Switch blade</option><option value="VirtualSwitch">Virtual switch</option><option value="DistributedVirtualSwitch">Distributed virtual switch</option></select>
<input type="hidden" />
<label>VLAN name <input type="text" /></label>
<label>VLAN id <input type="text" /></label>
<span data-key="vlantypecombobox" data-change=""><select><option value="Vlan">VLAN</option><option value="None">None</option><option value="Private">Private</option></select></span>
</fieldset>
<h3>IPv4 address pool</h3>
<p><label>Name <input type="text" name="ipaddresspoolname" data-key="ipaddresspoolname" /></label>
 <label>Subnet mask <input type="text" name="ipsubnetmask" data-key="ipsubnetmask" /></label>
 <label>Gateway <input type="text" name="ipgateway" data-key="ipgateway" /></label></p>
<table data-key="iprangelisttable"></table>
<fieldset name="iprangedefs" data-join="|" data-encode data-rows="iprangelisttable"><legend>Address range</legend>
<label>Name <input type="text" /></label> <label>From <input type="text" /></label> <label>To <input type="text" /></label>
<select><option value="include">Use</option><option value="exlude">Exclude</option></select>
<select><option value="false">Not monitored</option><option value="true">Monitored</option></select>
<label>Public from <input type="text" /></label> <label>Public to <input type="text" /></label>
</fieldset>
<h3>IPv6 address pool</h3>
<p><label>Name <input type="text" name="ipv6addresspoolname" data-key="ipv6addresspoolname" /></label>
 <label>Prefix length <input type="text" name="prefixlength" data-key="prefixlength" /></label>
 <label>Gateway <input type="text" name="ipv6gateway" data-key="ipv6gateway" /></label></p>
<table data-key="ipv6rangelisttable"></table>
<fieldset name="ipv6rangedefs" data-join="|" data-encode data-rows="ipv6rangelisttable"><legend>Address range</legend>
<label>Name <input type="text" /></label> <label>From <input type="text" /></label> <label>To <input type="text" /></label>
<select><option value="include">Use</option><option value="exlude">Exclude</option></select>
</fieldset>
<h3>Firewall</h3>
<p>Firewall: <span data-key="selectFirewallCombox" data-name="firewalltypelist_select" data-change=""></span>
 <label><input type="checkbox" name="firewallcheckbox" value="true" data-key="addressTranslationFlag" /> Address translation</label></p>
<table data-key="packetlisttable"></table>
<fieldset name="packetFilterRuleDefs" data-join="|" data-rows="packetlisttable"><legend>Packet filter</legend>
<label>No. <input type="text" /></label> <span data-key="selectFirewallProfileCombox" data-change=""></span>
<select><option value="0">All</option><option value="1">TCP</option><option value="2">UDP</option><option value="3">ICMP</option></select>
<label>Source <input type="text" /></label> <label>port <input type="text" /></label>
<label>Destination <input type="text" /></label> <label>port <input type="text" /></label>
<select><option value="0">Allow</option><option value="1">Deny</option></select>
</fieldset>
<h3>Network virtualization</h3>
<p><span data-key="networkvirtualcombox" data-name="networkvirtual_select" data-change=""></span>
 Controller: <span data-key="controllercomobox" data-name="controller_select" data-change="action=changecontroller&amp;controllerid={controller_select}"></span>
 <label><input type="checkbox" name="vtncheckbox" value="true" data-key="showvtncheckbox" /> VTN</label> <span data-key="vtncomobox" data-name="vtn_select" data-change=""></span>
 <button type="button" onclick="openVTNDetail(this)">Open the VTN's page</button></p>
<table data-key="virtualbridgetable"></table>
<fieldset name="vtnDefs" data-join="|" data-rows="virtualbridgetable"><legend>Virtual bridge</legend>
<label>Name <input type="text" /></label> <select><option value="2">VLAN map</option><option value="1">Port map</option></select> <label>VLAN id <input type="text" /></label>
</fieldset>
<p><label>Router <input type="text" name="routerName" data-key="routerName" /></label> <label>Default gateway <input type="text" name="defaultGateway" data-key="defaultGateway" /></label></p>
<table data-key="intlisttable"></table>
<fieldset name="intDefs" data-join="|" data-rows="intlisttable"><legend>Interface</legend>
<label>Name <input type="text" /></label> <label>Address/prefix <input type="text" /></label> <label>Netmask <input type="text" /></label> <label>Connected to <input type="text" /></label>
</fieldset>
<table data-key="roulisttable"></table>
<fieldset name="rouDefs" data-join="|" data-rows="roulisttable"><legend>Route</legend>
<label>Destination/prefix <input type="text" /></label> <label>Netmask <input type="text" /></label> <label>Next hop <input type="text" /></label>
</fieldset>
<button type="submit">Save</button>
</form>
</div>
