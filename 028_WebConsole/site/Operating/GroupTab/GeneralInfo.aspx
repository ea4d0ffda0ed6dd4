<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_GroupTab_GeneralInfo" %>
<div class="view" data-action="Operating/Action/GroupTabAction/GeneralInfoAction.aspx" data-params="action=show">
<h3>Base information</h3>
<p data-key="nodepath"></p>
<table data-key="baseinformationtable"></table>
<h3>Models</h3>
<table data-key="modellisttable" data-columns="Name|Type|Priority|Settings"></table>
<h3>Hosts</h3>
<form>
<p>Rows a page: <span data-key="machineDisplayCountCombBox" data-name="machinepagesize"></span></p>
<table data-key="machineinformationtable" data-check></table>
<button type="button" data-act="poweron" data-table="machineinformationtable">Power on</button>
<button type="button" data-act="rebootmachine" data-table="machineinformationtable" data-sscapp>Reboot</button>
<button type="button" data-act="suspendmachine" data-table="machineinformationtable" data-sscapp>Suspend</button>
<button type="button" data-act="poweroff" data-table="machineinformationtable" data-sscapp data-confirm="Power off the selected machines?">Power off</button>
<button type="button" data-act="maintenance" data-table="machineinformationtable">Maintenance</button>
<button type="button" data-act="ignore" data-table="machineinformationtable">Maintenance off</button>
<button type="button" data-act="jobreset" data-table="machineinformationtable">Reset job status</button>
<button type="button" data-act="errorreset" data-table="machineinformationtable">Reset hardware status</button>
<button type="button" data-act="refreshMachine" data-table="machineinformationtable" data-show>Refresh</button>
<button type="button" data-act="deletehostsubmit" data-table="machineinformationtable" data-ids="rowsid" data-confirm="Delete the selected hosts?">Delete hosts</button>
<button type="button" onclick="var ids = checkedRows(viewOf(this), 'machineinformationtable').join(','); checkFirst(this, 'assign', 'machineinformationtable', function (a) { a.havenomachine ? openSettingView('Operating/AllocateResource.aspx', null, { parameters: { hostid: ids } }) : alert('The host runs a machine already.'); })">Allocate resource</button>
<button type="button" onclick="openSettingView('Operating/ConstructChange.aspx', null, { parameters: { groupid: currentNodeId, hostid: checkedRows(viewOf(this), 'machineinformationtable').join(',') } })">Change construction</button>
<button type="button" onclick="openSettingView('Operating/DistributeSoftware.aspx', null, { parameters: { groupid: currentNodeId, selected: checkedRows(viewOf(this), 'machineinformationtable').join(',') } })">Distribute software</button>
<button type="button" data-dialog="submit_redistribute" data-table="machineinformationtable">Redistribute</button>
<button type="button" data-dialog="submit_change" data-table="machineinformationtable">Change group</button>
<button type="button" data-dialog="submit_release" data-table="machineinformationtable">Release</button>
<button type="button" data-dialog="submit_releaseDB" data-table="machineinformationtable">Release in the database only</button>
<button type="button" data-dialog="deleteVM" data-table="machineinformationtable">Delete VMs</button>
<button type="button" onclick="openOpticalDrives(this, 'machineinformationtable')">Optical drives</button>
<button type="button" data-dialog="backupSubmit" data-table="machineinformationtable">Back up</button>
<button type="button" data-dialog="restoreSubmit" data-table="machineinformationtable">Restore</button>
</form>
<form data-act="searchbytag">
<p><label>Tags <input type="text" name="tagcloud.selectedtags" data-key="tagcloud.selectedtags" /></label> <button type="submit">Search by tag</button></p>
</form>
<form data-act="submit_redistribute" hidden>
<input type="hidden" name="selected" />
<p><label>Software of the host <select name="option"><option value="true">yes</option><option value="false">no</option></select></label>
<button type="submit">Redistribute</button></p>
</form>
<form data-act="submit_change" data-open="change" data-need="change" hidden>
<input type="hidden" name="selected" />
<p>Move the machine <span data-key="change"></span> to the group:</p>
<table data-key="groupInfoTable" data-check data-name="selectedgroupid" data-columns="Group|Description"></table>
<button type="submit">Change group</button>
</form>
<form data-act="submit_release" data-open="releasecheck" data-need="result" hidden>
<input type="hidden" name="selected" />
<p><label><input type="checkbox" name="forcerelease" value="true" /> Force the release:</label>
<label><input type="checkbox" name="system" value="true" /> not into the pool</label>
<label><input type="checkbox" name="releaselogicalmachine" value="true" /> release the logical machine</label>
<button type="submit">Release</button></p>
</form>
<form data-act="submit_releaseDB" hidden>
<input type="hidden" name="selected" />
<p><label><input type="checkbox" name="system" value="true" /> Into the group's pool</label>
<button type="submit">Release in the database only</button></p>
</form>
<form data-act="deleteVM" data-open="deletemachine" data-need="result" data-ids="vmids" hidden>
<input type="hidden" name="vmids" />
<p><label>Disks of the VMs <select name="deletedisk"><option value="false">keep</option><option value="true">delete</option></select></label>
<button type="submit">Delete the VMs</button></p>
</form>
<form data-act="submitopticaldriver" hidden>Optical drives of the host:
<input type="hidden" name="selected" /><input type="hidden" name="driverIds" /><input type="hidden" name="driverPathArray" />
<div class="drives"></div>
<button type="submit">Save</button>
</form>
<form data-act="backupSubmit" data-open="backuprestore" data-params="backuprestoretype=backup" data-need="result" hidden>
<input type="hidden" name="selected" data-key="result" />
<p>Profile: <span data-key="profilesource"></span>; backup server: <span data-key="DPMServerName"></span>; location: <span data-key="location"></span></p>
<p data-key="backuprestoremessage"></p>
<button type="submit">Back up</button>
</form>
<form data-act="restoreSubmit" data-open="backuprestore" data-params="backuprestoretype=restore" data-need="result" hidden>
<input type="hidden" name="selected" data-key="result" />
<p>Profile: <span data-key="profilesource"></span>; backup server: <span data-key="DPMServerName"></span>; location: <span data-key="location"></span></p>
<p data-key="backuprestoremessage"></p>
<button type="submit">Restore</button>
</form>
<form data-act="addhosttogroup">
<p><label>Host name <input type="text" name="hostname" /></label>
<label><input type="checkbox" name="selectchechbox" value="true" /> hosts:</label> <input type="text" name="hostCount" size="3" />
<label>Tag <input type="text" name="tag" /></label></p>
<p><label><input type="checkbox" name="networkcheckbox" value="true" /> Address</label>
<select name="IPModeSetting"><option>IPv4</option><option>IPv6</option></select>
<label>IPv4 <input type="text" name="hoststartIP" /></label> <label>mask <input type="text" name="hostsubnetmask" /></label> <label>gateway <input type="text" name="hostdefaultgateway" /></label>
<label>IPv6 <input type="text" name="hoststartIPv6" /></label> <label>prefix <input type="text" name="hostsubnetprefixlength" size="3" /></label> <label>gateway <input type="text" name="hostdefaultgatewayIPv6" /></label>
<label><input type="checkbox" name="manageIPcheckbox" value="true" /> Management address</label></p>
<button type="submit">Add host</button>
</form>
<h3>Pool</h3>
<form><input type="hidden" name="ismachineid" value="true" />
<p>Rows a page: <span data-key="poolDisplayCountCombBox" data-name="poolpagesize"></span></p>
<table data-key="poolinformationtable" data-check></table>
<button type="button" data-act="poweronpool" data-table="poolinformationtable" data-part="0">Power on</button>
<button type="button" data-act="rebootmachinepool" data-table="poolinformationtable" data-part="0" data-sscapp>Reboot</button>
<button type="button" data-act="suspendmachinepool" data-table="poolinformationtable" data-part="0" data-sscapp>Suspend</button>
<button type="button" data-act="poweroffpool" data-table="poolinformationtable" data-part="0" data-sscapp data-confirm="Power off the selected machines?">Power off</button>
<button type="button" data-act="maintenancepool" data-table="poolinformationtable" data-part="0">Maintenance</button>
<button type="button" data-act="ignorepool" data-table="poolinformationtable" data-part="0">Maintenance off</button>
<button type="button" data-act="jobresetpool" data-table="poolinformationtable" data-part="0">Reset job status</button>
<button type="button" data-act="errorresetpool" data-table="poolinformationtable" data-part="0">Reset hardware status</button>
<button type="button" data-act="deletePoolMachine" data-table="poolinformationtable" data-confirm="Take the selected machines out of the pool?" data-show>Remove from pool</button>
<button type="button" onclick="openSettingView('Operating/AddPoolMachine.aspx')">Add to pool</button>
</form>
</div>
