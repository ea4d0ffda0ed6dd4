<%@ Page Language="C#" AutoEventWireup="true" Inherits="SSCPage" %>
<div class="view" data-action="Resource/Profile/Action/MonitorProfileListAction.aspx" data-params="action=show">
<h2>Monitoring profiles</h2>
<p data-key="nodepath"></p>
<table data-key="baseInformation"></table>
<p>Rows a page: <span data-key="monitorProfilePageSize" data-name="maxRows"></span></p>
<table data-key="monitorProfiles" data-columns="Name|Description|Resource pool type|Tenant|Property" data-check></table>
<button type="button" data-act="copy" data-table="monitorProfiles" data-ids="monitorProfileIds">Copy</button>
<button type="button" data-act="delete" data-table="monitorProfiles" data-confirm="Delete the selected profiles?">Delete</button>
<button type="button" onclick="openSettingView('Resource/Profile/AddMonitorProfile.aspx', null, { parameters: { action: 'showforadd' } })">Add</button>
</div>
