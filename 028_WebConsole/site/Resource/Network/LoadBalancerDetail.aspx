<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_LoadBalancerDetail" %>
<div class="view" data-action="Resource/Network/Action/LoadBalancerDetailAction.aspx" data-params="action=show">
<h2>Load Balancer Detail</h2>
<p data-key="nodepath"></p>
</div>
