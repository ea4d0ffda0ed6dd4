<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VMServerDetail" %>
<div class="view" data-action="Virtual/Action/VMServerDetailAction.aspx" data-params="action=show">
<h2>VM server</h2>
<p data-key="nodepath"></p>
<table data-key="BasicInfoTable"></table>
<table data-key="OperationInfoTable"></table>
<button type="button" data-act="startup" data-show>Start the VM server</button>
<button type="button" data-act="restart" data-show data-sscapp>Restart the VM server</button>
<button type="button" data-act="shutdown" data-confirm="Shut the VM server down?" data-sscapp data-show>Shut the VM server down</button>
<button type="button" data-act="updateResourceInfo" data-show>Update</button>
<button type="button" data-act="refreshMachine" data-show>Refresh</button>
<button type="button" data-act="reconnect" data-show>Reconnect</button>
<button type="button" data-act="jobreset" data-show>Reset the job status</button>
<button type="button" data-act="errorrelease" data-show>Release the error</button>
<button type="button" data-act="maintenanceon" data-show>Maintenance on</button>
<button type="button" data-act="maintenanceoff" data-show>Maintenance off</button>
<button type="button" data-act="deletevms" data-confirm="Delete the VM server?" data-sscapp data-tree>Delete the VM server</button>
<button type="button" onclick="checkFirst(this, 'checkfiletype', null, function (a) { a.canimportvm == 'true' ? openSettingView('Virtual/VMImport.aspx') : alert('The VM server imports no VM format.'); })">Import a VM</button>
<button type="button" onclick="openSettingView('Virtual/VMServerEdit.aspx')">Edit the capacity</button>
<button type="button" onclick="openSettingView('Virtual/CreateVMbyTemplate.aspx')">Create a VM</button>
<button type="button" onclick="openSettingView('Virtual/VMPerformance.aspx')">VM performance</button>
<h3>Running VMs</h3>
<p>Rows a page: <span data-key="RunningVMListPageSize"></span></p>
<table data-key="RunningVMList" data-check></table>
<button type="button" data-act="startupSelectedVM" data-table="RunningVMList" data-ids="vmId">Start</button>
<button type="button" data-act="restartSelectedVM" data-table="RunningVMList" data-ids="vmId">Restart</button>
<button type="button" data-act="suspendSelectedVM" data-table="RunningVMList" data-ids="vmId">Suspend</button>
<button type="button" data-act="shutdownSelectedVM" data-table="RunningVMList" data-ids="vmId" data-confirm="Shut the selected VMs down?">Shut down</button>
<button type="button" data-act="poweron" data-table="RunningVMList" data-ids="vmId">Power on</button>
<button type="button" data-act="poweroff" data-table="RunningVMList" data-ids="vmId" data-confirm="Power the selected VMs off?">Power off</button>
<button type="button" data-act="reset" data-table="RunningVMList" data-ids="vmId" data-confirm="Reset the selected VMs?">Reset</button>
<button type="button" data-act="vmjobreset" data-table="RunningVMList" data-ids="vmId">Reset the job status</button>
<button type="button" data-act="vmerrorrelease" data-table="RunningVMList" data-ids="vmId">Release the error</button>
<button type="button" data-act="vmmaintenanceon" data-table="RunningVMList" data-ids="vmId">Maintenance on</button>
<button type="button" data-act="vmmaintenanceoff" data-table="RunningVMList" data-ids="vmId">Maintenance off</button>
<h3>Stopped VMs</h3>
<p>Rows a page: <span data-key="StoppedVMListPageSize"></span></p>
<table data-key="StoppedVMList" data-check></table>
<form>
<button type="button" data-act="startupSelectedVM" data-table="StoppedVMList" data-ids="vmId">Start</button>
<button type="button" data-act="delete" data-table="StoppedVMList" data-ids="vmid" data-confirm="Delete the selected VMs?" data-show data-tree>Delete</button>
<select name="deletedisk"><option value="false">keeping their disks</option><option value="true">with their disks</option></select>
</form>
<h3>Master VMs</h3>
<p>Rows a page: <span data-key="MasterVMListPageSize"></span></p>
<table data-key="MasterVMList"></table>
<h3>Templates</h3>
<p>Rows a page: <span data-key="templatepagesizescombobox"></span></p>
<table data-key="templatelist" data-check></table>
<button type="button" data-act="deleteTemplate" data-table="templatelist" data-ids="templatesToBeDelete" data-confirm="Delete the selected templates?">Delete</button>
<h3>Datastores</h3>
<table data-key="VMFSInfoTable"></table>
<h3>LUNs</h3>
<p>Rows a page: <span data-key="lunlistpagesizecombobox" data-name="maxRow"></span></p>
<table data-key="lunlisttable"></table>
<form data-act="luntagedit" hidden>
<input type="hidden" name="editLunId" />
<p><label>Tag <input type="text" name="tagName" /></label> <button type="submit">Save</button></p>
</form>
<h3>Virtual switches</h3>
<table data-key="VirtualSwitchinfoTable"></table>
<h3>Port groups</h3>
<p>Rows a page: <span data-key="portgrouppagesizescombobox"></span></p>
<form>
<input type="hidden" name="isShowPortGroup" data-key="isShowPortGroup" />
<table data-key="portgrouplist" data-check></table>
<button type="button" data-act="deleteportgroup" data-table="portgrouplist" data-ids="portGroupsToBeDeleted" data-confirm="Delete the selected port groups?">Delete</button>
<button type="button" data-act="showaddportgroup">New port group</button>
<p><label>Name <input type="text" name="portgroupname" data-key="portgroupname" /></label>
Switch: <span data-key="switchcombobox" data-change="action=showprivatevlan&amp;switchIdentifier={switchcombobox}"></span></p>
<p>VLAN: <select name="vlancombobox" data-key="type"><option value="none">none</option><option value="vlan">VLAN</option><option value="private">private VLAN</option></select>
<label>VLAN ID <input type="text" name="vlanid" data-key="vlanid" /></label>
Private VLAN: <span data-key="vlanidcombobox" data-change=""></span></p>
<input type="hidden" name="vlanIdentifier" data-key="vlanIdentifier" />
<input type="hidden" name="vlanAndSwitchId" />
<button type="button" data-act="addportgroup">Add</button>
<button type="button" data-act="editportgroup">Save</button>
</form>
<h3>Events</h3>
<table data-key="eventinfotable"></table>
</div>
