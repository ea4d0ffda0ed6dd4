<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_MachineList" %>
<div class="view" data-action="Resource/Machine/Action/MachineListAction.aspx" data-params="action=show">
<h2>Machine List</h2>
<p data-key="nodepath"></p>
<button type="button" onclick="openSettingView('Resource/Machine/AddSmartGroup.aspx', null, { parameters: { action: 'add' } })">Add smart group</button>
<button type="button" onclick="openSettingView('Resource/Machine/ResourceGroupSetting.aspx')">Add group or rack</button>
<button type="button" onclick="openSettingView('Resource/Machine/RegisterMachine.aspx')">Register machines</button>
<button type="button" onclick="openSettingView('Resource/Machine/MachineDelete.aspx')">Delete machines</button>
<p><button type="button" data-act="collectGroup">Collect all</button></p>
<p>Rows a page: <span data-key="displayCountCombBox" data-name="maxRow"></span></p>
<form data-act="searchbytag">
<p><label>Tags <input type="text" name="tagcloud.selectedtags" data-key="tagcloud.selectedtags" /></label> <button type="submit">Search by tag</button></p>
</form>
<table data-key="machinelisttable" data-columns="Name|Status|Power|Address|IP address" data-check></table>
<button type="button" data-act="poweron" data-table="machinelisttable">Power on</button>
<button type="button" data-act="poweroff" data-table="machinelisttable" data-sscapp>Power off</button>
<button type="button" data-act="restart" data-table="machinelisttable" data-sscapp>Restart</button>
<button type="button" data-act="suspend" data-table="machinelisttable" data-sscapp>Suspend</button>
<button type="button" data-act="maintenance" data-table="machinelisttable">Maintenance on</button>
<button type="button" data-act="ignore" data-table="machinelisttable">Maintenance off</button>
<button type="button" data-act="jobreset" data-table="machinelisttable">Reset job status</button>
<button type="button" data-act="errorreset" data-table="machinelisttable">Reset hardware status</button>
<button type="button" data-act="refreshMachine" data-table="machinelisttable">Refresh</button>
<button type="button" data-act="unmanaged" data-table="machinelisttable" data-confirm="Make the selected machines unmanaged?" data-tree>Unmanage</button>
</div>
