<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_LoadBalancerGroupDetail" %>
<div class="view" data-action="Resource/Network/Action/LoadBalancerGroupDetailAction.aspx" data-params="action=show">
<h2>Load Balancer Group Detail</h2>
<p data-key="nodepath"></p>
</div>
