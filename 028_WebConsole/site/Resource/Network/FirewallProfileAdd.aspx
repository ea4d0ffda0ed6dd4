<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_FirewallProfileAdd" %>
<div class="view" data-action="Resource/Network/Action/FirewallProfileAddAction.aspx">
<h2>Firewall Profile</h2>
<p data-key="nodepath"></p>
<p data-key="memo"></p>
<form onsubmit="return false">
<p><label>Name <input type="text" name="fwprofilename" data-key="firewallProfileName" /></label></p>
<p><label>Description <input type="text" name="description" data-key="destription" /></label></p>
<table data-key="packetfiltertable" data-columns="No.|Protocol|Source|Port|Destination|Port|Handling|Edit"></table>
<fieldset data-rows="packetfiltertable"><legend>Packet filter</legend>
<label>No. <input type="text" name="rownumbers" /></label>
<select name="protocolvalues"><option value="0">All</option><option value="1">TCP</option><option value="2">UDP</option><option value="3">ICMP</option></select>
<label>Source <input type="text" name="sourIps" /></label> <label>port <input type="text" name="sourports" placeholder="0" /></label>
<label>Destination <input type="text" name="destIps" /></label> <label>port <input type="text" name="destports" placeholder="0" /></label>
<select name="traffichandlevalues"><option value="0">Allow</option><option value="1">Deny</option></select>
</fieldset>
<button type="button" data-act="submitProfile" data-show>Add</button>
<button type="button" data-act="saveProfile" data-show>Save</button>
</form>
</div>
