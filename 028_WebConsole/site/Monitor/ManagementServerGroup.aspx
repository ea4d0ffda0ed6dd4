<%@ Page Language="C#" AutoEventWireup="true" Inherits="Monitor_ManagementServerGroup" %>
<div class="view" data-action="Monitor/Action/ManagementServerGroupAction.aspx" data-params="action=show">
<h2>Management servers</h2>
<p data-key="nodepath"></p>
<table data-key="managementserverlisttable" data-check data-columns="Name|Status|Normal|Warning|Error|Executing|Maintenance|Unknown|Total|Edit"></table>
<button type="button" data-act="collectmanagementserver">Collect</button>
<button type="button" data-act="deletemanagementserver" data-table="managementserverlisttable" data-confirm="Delete the selected management servers?">Delete</button>
</div>
