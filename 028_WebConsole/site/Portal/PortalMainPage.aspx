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
<button type="button" data-act="shutdown" data-table="machinelisttable">Shut down</button>
<button type="button" data-act="reboot" data-table="machinelisttable">Restart</button>
<button type="button" data-act="suspend" data-table="machinelisttable">Suspend</button>
<button type="button" data-act="reset" data-table="machinelisttable">Reset</button>
<button type="button" data-act="delete" data-table="machinelisttable" data-confirm="Delete the checked hosts' machines?">Delete</button>
<label><input type="checkbox" name="deletedisk" value="true" /> with their disks</label>
</form>
</div>
