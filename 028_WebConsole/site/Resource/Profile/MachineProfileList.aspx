<%@ Page Language="C#" AutoEventWireup="true" Inherits="SSCPage" %>
<div class="view" data-action="Resource/Profile/Action/MachineProfileListAction.aspx" data-params="action=show">
<h2>Machine profiles</h2>
<p data-key="nodepath"></p>
<table data-key="baseInformation"></table>
<p>Rows a page: <span data-key="machineProfilePageSize" data-name="pagesize"></span></p>
<table data-key="machineProfileList" data-check></table>
<button type="button" data-act="deleteMachineProfile" data-table="machineProfileList" data-ids="profileIds" data-confirm="Delete the selected profiles?">Delete</button>
<button type="button" onclick="openSettingView('Resource/Profile/AddMachineProfile.aspx', null, { parameters: { action: 'showforadd' } })">Add</button>
</div>
