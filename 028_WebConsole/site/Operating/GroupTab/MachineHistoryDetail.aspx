<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_GroupTab_MachineHistoryDetail" %>
<div class="view" data-action="Operating/Action/GroupTabAction/MachineHistoryDetailAction.aspx" data-params="action=show">
<h2>Machine History Detail</h2>
<p>Revision: <span data-key="history" data-name="revision"></span></p>
<table data-key="baseInformation"></table>
<table data-key="operationInformation"></table>
<h3>CPU</h3>
<table data-key="cpu"></table>
<h3>Memory</h3>
<table data-key="memory"></table>
<h3>Network</h3>
<table data-key="network"></table>
<h3>Disks</h3>
<table data-key="disk"></table>
</div>
