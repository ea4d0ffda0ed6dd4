<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_GroupTab_GeneralInfo" %>
<div class="view" data-action="Operating/Action/GroupTabAction/GeneralInfoAction.aspx" data-params="action=show">
<h3>Base information</h3>
<p data-key="nodepath"></p>
<table data-key="baseinformationtable"></table>
<h3>Hosts</h3>
<form>
<p>Rows a page: <span data-key="machineDisplayCountCombBox" data-name="machinepagesize"></span></p>
<table data-key="machineinformationtable" data-check></table>
<button type="button" data-act="poweron" data-table="machineinformationtable">Power on</button>
<button type="button" data-act="rebootmachine" data-table="machineinformationtable">Reboot</button>
<button type="button" data-act="suspendmachine" data-table="machineinformationtable">Suspend</button>
<button type="button" data-act="poweroff" data-table="machineinformationtable" data-confirm="Power off the selected machines?">Power off</button>
<button type="button" data-act="maintenance" data-table="machineinformationtable">Maintenance</button>
<button type="button" data-act="jobreset" data-table="machineinformationtable">Reset job status</button>
<button type="button" data-act="errorreset" data-table="machineinformationtable">Reset hardware status</button>
<button type="button" data-act="refreshMachine" data-table="machineinformationtable" data-show>Refresh</button>
<button type="button" data-act="deletehostsubmit" data-table="machineinformationtable" data-ids="rowsid" data-confirm="Delete the selected hosts?">Delete hosts</button>
<button type="button" onclick="var ids = checkedRows(viewOf(this), 'machineinformationtable'); if (!ids.length) { alert('Select one or more rows.'); } else { openSettingView('Operating/AllocateResource.aspx', null, { parameters: { hostid: ids.join(',') } }); }">Allocate resource</button>
<button type="button" onclick="openSettingView('Operating/ConstructChange.aspx', null, { parameters: { groupid: currentNodeId, hostid: checkedRows(viewOf(this), 'machineinformationtable').join(',') } })">Change construction</button>
<button type="button" onclick="openSettingView('Operating/DistributeSoftware.aspx', null, { parameters: { groupid: currentNodeId, selected: checkedRows(viewOf(this), 'machineinformationtable').join(',') } })">Distribute software</button>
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
<form>
<p>Rows a page: <span data-key="poolDisplayCountCombBox" data-name="poolpagesize"></span></p>
<table data-key="poolinformationtable" data-check></table>
<button type="button" data-act="poweronpool" data-table="poolinformationtable">Power on</button>
<button type="button" data-act="poweroffpool" data-table="poolinformationtable" data-confirm="Power off the selected machines?">Power off</button>
<button type="button" data-act="deletePoolMachine" data-table="poolinformationtable" data-confirm="Take the selected machines out of the pool?" data-show>Remove from pool</button>
<button type="button" onclick="openSettingView('Operating/AddPoolMachine.aspx')">Add to pool</button>
</form>
</div>
