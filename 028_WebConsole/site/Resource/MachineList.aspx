<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_MachineList" %>
<div class="view" data-action="Resource/Machine/Action/MachineListAction.aspx" data-params="action=show">
<h2>Machine List</h2>
<p data-key="nodepath"></p>
<button type="button" onclick="openSettingView('Resource/Machine/AddSmartGroup.aspx', null, { parameters: { action: 'add' } })">Add smart group</button>
<button type="button" onclick="openSettingView('Resource/Machine/ResourceGroupSetting.aspx')">Add group or rack</button>
<button type="button" onclick="openSettingView('Resource/Machine/RegisterMachine.aspx')">Register machines</button>
<button type="button" onclick="openSettingView('Resource/Machine/MachineDelete.aspx')">Delete machines</button>
</div>
