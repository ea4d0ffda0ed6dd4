<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_FirewallProfileAdd" %>
<div class="view" data-action="Resource/Network/Action/FirewallProfileAddAction.aspx" data-params="action=add">
<h2>Firewall Profile Add</h2>
<p data-key="nodepath"></p>
</div>
