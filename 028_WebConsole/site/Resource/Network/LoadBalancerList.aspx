<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_LoadBalancerList" %>
<div class="view" data-action="Resource/Network/Action/LoadBalancerListAction.aspx" data-params="action=show">
<h2>Load Balancer List</h2>
<p data-key="nodepath"></p>
<p>Rows a page: <span data-key="loadBalancerDisplayCountCombBox" data-name="maxRow"></span></p>
<table data-key="loadbalancerlisttable" data-check data-columns="Name|Address|Model|Edit"></table>
<button type="button" data-act="collectloadbalancer">Collect</button>
<button type="button" data-act="releaseloadbalancer" data-table="loadbalancerlisttable" data-confirm="Release the selected load balancers?" data-tree>Release</button>
<button type="button" onclick="openSettingView('Resource/Network/RegisterNWDevice.aspx')">Register</button>
</div>
