<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_LoadBalancerGroupDetail" %>
<div class="view" data-action="Resource/Network/Action/LoadBalancerGroupDetailAction.aspx" data-params="action=show">
<h2>Load Balancer Group Detail</h2>
<p data-key="nodepath"></p>
<table data-key="baseinformationtable"></table>
<h3>Real servers</h3>
<table data-key="realserverlisttable" data-check></table>
<button type="button" data-act="deleterealserver" data-table="realserverlisttable" data-ids="selectedIds" data-confirm="Release the selected real servers?">Release</button>
</div>
