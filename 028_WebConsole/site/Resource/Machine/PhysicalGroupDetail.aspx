<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Machine_PhysicalGroupDetail" %>
<div class="view" data-action="Resource/Machine/Action/PhysicalGroupDetailAction.aspx" data-params="action=show">
<h2>Physical Group Detail</h2>
<p data-key="nodepath"></p>
<table data-key="baseInformationTable"></table>
<p>
<button type="button" onclick="openSettingView('Resource/Machine/AddSmartGroup.aspx', null, { parameters: { action: 'add' } })">Add smart group</button>
<button type="button" onclick="var id = viewOf(this).params.id, a = document.getElementById('node_' + id), up = a && a.parentNode.parentNode.parentNode.querySelector('a');
openSettingView('Resource/Machine/AddSmartGroup.aspx', null, { parameters: { action: 'edit', id: id, parentID: up ? up.id.substring(5) : '', actiontype: 'editcomplete' } })">Edit smart group</button>
<button type="button" data-act="copySmartGroup" data-tree>Copy smart group</button>
<button type="button" data-act="deleteSmartGroup" data-confirm="Delete this smart group?" data-tree>Delete smart group</button>
<button type="button" data-act="delete" data-confirm="Delete this group?" data-tree>Delete group</button>
<button type="button" onclick="openSettingView('Resource/Machine/RegisterMachine.aspx', null, { parameters: { from: 'group', parentid: viewOf(this).params.id } })">Register machines</button>
<button type="button" onclick="openSettingView('Resource/Machine/ResourceMove.aspx', null, { parameters: { type: 'group', moveid: viewOf(this).params.id } })">Move group</button>
</p>
<p>Collect: <button type="button" data-act="collectGroup">All</button>
<button type="button" data-act="collectGroupForMachineBasic">Machines</button>
<button type="button" data-act="collectGroupForSoftware">Software</button>
<button type="button" data-act="collectGroupForSensor">Sensors</button></p>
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
<button type="button" onclick="var v = viewOf(this), ids = checkedRows(v, 'machinelisttable'); if (!ids.length) { alert('Select one or more rows.'); return; }
openSettingView('Resource/Machine/ResourceMove.aspx', null, { parameters: { type: 'allmachine', id: v.params.id, machinesid: ids.join(',') } })">Move machines</button>
</div>
