<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_LoadBalancerList" %>
<div class="view" data-action="Resource/Network/Action/LoadBalancerListAction.aspx" data-params="action=show">
<h2>Load Balancer List</h2>
<p data-key="nodepath"></p>
</div>
