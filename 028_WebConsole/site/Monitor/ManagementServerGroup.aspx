<%@ Page Language="C#" AutoEventWireup="true" Inherits="Monitor_ManagementServerGroup" %>
<div class="view" data-action="Monitor/Action/ManagementServerGroupAction.aspx" data-params="action=show">
<h2>Management servers</h2>
<p data-key="nodepath"></p>
<table data-key="managementserverlisttable" data-check></table>
<button type="button" data-act="deletemanagementserver" data-table="managementserverlisttable" data-confirm="Delete the selected management servers?">Delete</button>
</div>
