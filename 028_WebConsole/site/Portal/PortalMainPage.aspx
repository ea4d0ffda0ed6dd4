<%@ Page Language="C#" AutoEventWireup="true" Inherits="SSCPage" %>
<div class="view" data-action="Portal/Action/PortalMainPageAction.aspx" data-params="action=show">
<h2>Portal</h2>
<p>Scale out by <span data-key="scaleOutCount"></span>, scale in by <span data-key="scaleInCount"></span>
<button data-act="scaleout">Scale out</button> <button data-act="scalein">Scale in</button></p>
<div class="tabs" data-tagcloud="portalbodytabpanel">
<a href="#" data-view="Portal/PortalMainPageTab/PortalGeneralInfo.aspx">General</a>
<a href="#" data-view="Portal/PortalMainPageTab/PortalPerformanceInfo.aspx">Performance</a>
<a href="#" data-view="Portal/PortalMainPageTab/PortalResourceInfo.aspx">Resources</a>
</div>
<div class="tabbody"></div>
<form>Hosts checked in the general list:
<button type="button" data-act="boot" data-table="machinelisttable">Start</button>
<button type="button" data-act="shutdown" data-table="machinelisttable" data-sscapp>Shut down</button>
<button type="button" data-act="reboot" data-table="machinelisttable" data-sscapp>Restart</button>
<button type="button" data-act="suspend" data-table="machinelisttable" data-sscapp>Suspend</button>
<button type="button" data-act="reset" data-table="machinelisttable" data-sscapp>Reset</button>
<button type="button" data-act="delete" data-table="machinelisttable" data-confirm="Delete the checked hosts' machines?" data-sscapp>Delete</button>
<label><input type="checkbox" name="deletedisk" value="true" /> with their disks</label>
<button type="button" onclick="checkFirst(this, 'checkhosttocreatevm', 'machinelisttable', function (a) { a.result ? openSettingView('Operating/AllocateResource.aspx', null, { parameters: { hostid: a.hostid } }) : alert('Each checked host runs a machine already.'); })">Allocate resource</button>
<button type="button" onclick="checkFirst(this, 'openSnapshotManage', 'machinelisttable', function (a) { a.result ? openSettingView('Virtual/SnapshotManager.aspx', null, { parameters: { id: a.machineId } }) : alert('A checked host runs no machine.'); })">Snapshots</button>
<button type="button" onclick="openOpticalDrives(this, 'machinelisttable')">Optical drives</button>
</form>
<form data-act="submitopticaldriver" hidden>Optical drives of the host:
<input type="hidden" name="selected" /><input type="hidden" name="driverIds" /><input type="hidden" name="driverPathArray" />
<div class="drives"></div>
<button type="submit">Save</button>
</form>
</div>
