<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_LoadBalancerDetail" %>
<div class="view" data-action="Resource/Network/Action/LoadBalancerDetailAction.aspx" data-params="action=show">
<h2>Load Balancer Detail</h2>
<p data-key="nodepath"></p>
<table data-key="baseinformationtable"></table>
<button type="button" data-act="errorreset" data-show>Reset fault</button>
<button type="button" data-act="releaseloadbalancer" data-confirm="Release the load balancer?" data-tree>Release</button>
<h3>Load balancer groups</h3>
<table data-key="lbgrouplisttable" data-check></table>
<button type="button" data-act="deletelbgroup" data-table="lbgrouplisttable" data-confirm="Delete the selected load balancer groups?">Delete</button>
<h3>Events</h3>
<table data-key="eventhistorytable"></table>
</div>
