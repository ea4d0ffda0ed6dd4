<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_EditLoadBalancerGroup" %>
<div class="view">
<h2>Edit Load Balancer Group</h2>
<p data-key="nodepath"></p>
</div>
