<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_VlanDetail" %>
<div class="view">
<h2>Vlan Detail</h2>
<p data-key="nodepath"></p>
</div>
