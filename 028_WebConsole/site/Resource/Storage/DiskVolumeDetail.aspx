<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Storage_DiskVolumeDetail" %>
<div class="view" data-action="Resource/Storage/Action/DiskVolumeDetailAction.aspx" data-params="action=show">
<h2>Disk Volume Detail</h2>
<p data-key="nodepath"></p>
<table data-key="baseinformationtable"></table>
<form>
<p>Share: <select name="sharedStatus"><option value="shared">Shared</option><option value="unShared">Not shared</option></select>
<button type="button" data-act="changesharedstatus">Change</button></p>
</form>
<button type="button" data-act="registerdiskvolume" data-show data-tree>Register</button>
<button type="button" data-act="releasediskvolume" data-confirm="Release the disk volume?" data-show data-tree>Release</button>
<button type="button" data-act="errorresetdiskvolume" data-show>Reset fault</button>
<h3>Disk array</h3>
<table data-key="diskarraytable"></table>
<h3>Machines</h3>
<p>Rows a page: <span data-key="displayCountCombBox" data-name="maxRow"></span></p>
<table data-key="machinelisttable" data-check></table>
<button type="button" data-act="poweron" data-table="machinelisttable">Start</button>
<button type="button" data-act="poweroff" data-table="machinelisttable">Shut down</button>
<button type="button" data-act="rebootmachine" data-table="machinelisttable">Reboot</button>
<button type="button" data-act="suspendmachine" data-table="machinelisttable">Suspend</button>
<button type="button" data-act="maintenance" data-table="machinelisttable">Maintenance on</button>
<button type="button" data-act="ignore" data-table="machinelisttable">Maintenance off</button>
<button type="button" data-act="jobreset" data-table="machinelisttable">Reset job</button>
<button type="button" data-act="errorreset" data-table="machinelisttable">Reset fault</button>
<button type="button" onclick="var v = viewOf(this), ids = checkedRows(v, 'machinelisttable'); if (!ids.length) { alert('Select one or more rows.'); return; }
openSettingView('Operating/DistributeSoftware.aspx', null, { parameters: { from: 'diskvolume', id: v.params.id, parentId: v.params.parentId || '', selected: ids.join(','), isMachine: 'true' } })">Distribute software</button>
<h3>Topology</h3>
<button type="button" data-act="integratedtopology">Show the topology</button>
<div data-key="sscIntegratedTopology" data-topology></div>
<h3>Events</h3>
<table data-key="eventhistorytable"></table>
</div>
