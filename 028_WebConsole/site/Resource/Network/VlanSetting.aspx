<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_VlanSetting" %>
<div class="view">
<h2>Vlan Setting</h2>
<p data-key="nodepath"></p>
</div>
