<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_NetworkDeviceList" %>
<div class="view">
<h2>Network Device List</h2>
<p data-key="nodepath"></p>
</div>
