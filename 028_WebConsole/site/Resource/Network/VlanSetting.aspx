<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_VlanSetting" %>
<div class="view">
<h2>Vlan Setting</h2>
<p>The VLAN as a network's VLAN definition takes it (its switch, type and the VLAN among the switch's):</p>
<form onsubmit="return false">
<p onchange="chooseVlan(event.target)">Switch <span data-key="switchcombobox" data-change=""></span> VLAN type <span data-key="vlantypecombobox" data-change=""></span>
 VLAN <span data-key="vlancombobox" data-change=""></span> <span data-key="vlanidcombobox" data-change=""></span></p>
<p>Found among the switch's VLANs: <span data-key="isSelectVlanFlag"></span></p>
</form>
</div>
