<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_FirewallList" %>
<div class="view" data-action="Resource/Network/Action/FirewallListAction.aspx" data-params="action=show">
<h2>Firewall List</h2>
<p data-key="nodepath"></p>
</div>
