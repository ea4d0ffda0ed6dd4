<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_FirewallAdd" %>
<div class="view" data-action="Resource/Network/Action/FirewallAddAction.aspx" data-params="action=show">
<h2>Firewall Add</h2>
<p data-key="nodepath"></p>
</div>
