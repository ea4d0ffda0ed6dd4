<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_VTNDetail" %>
<div class="view" data-action="Resource/Network/Action/VTNDetailAction.aspx" data-params="action=show">
<h2>VTN Detail</h2>
<p data-key="nodepath"></p>
<table data-key="TenantNetworktable"></table>
<%-- The action reads no chosen page size: its menus stay hidden, and each list pages by the size it answers. --%>
<span data-key="bridgepagesizes" hidden></span><span data-key="routerpagesizes" hidden></span><span data-key="externalpagesizes" hidden></span>
<h3>Virtual bridges</h3>
<table data-key="bridgetable" data-columns="Name|VLAN ID|Port"></table>
<h3>Virtual routers</h3>
<table data-key="routertable" data-columns="Name|Port|IP address/prefix|MAC address"></table>
<h3>External nodes</h3>
<table data-key="externaltable" data-columns="Name|Port|VLAN ID"></table>
</div>
