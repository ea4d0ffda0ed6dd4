<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_GroupTab_GeneralInfo" %>
<div class="view" data-action="Operating/Action/GroupTabAction/GeneralInfoAction.aspx" data-params="action=show">
<h3>Base information</h3>
<p data-key="nodepath"></p>
<table data-key="baseinformationtable"></table>
<h3>Hosts</h3>
<p>Rows a page: <span data-key="machineDisplayCountCombBox"></span></p>
<table data-key="machineinformationtable" data-check></table>
<button type="button" data-act="poweron" data-table="machineinformationtable">Power on</button>
<button type="button" data-act="rebootmachine" data-table="machineinformationtable">Reboot</button>
<button type="button" data-act="suspendmachine" data-table="machineinformationtable">Suspend</button>
<button type="button" data-act="poweroff" data-table="machineinformationtable" data-confirm="Power off the selected machines?">Power off</button>
<button type="button" data-act="maintenance" data-table="machineinformationtable">Maintenance</button>
<button type="button" data-act="jobreset" data-table="machineinformationtable">Reset job status</button>
<button type="button" data-act="errorreset" data-table="machineinformationtable">Reset hardware status</button>
<button type="button" data-act="refreshMachine" data-table="machineinformationtable" data-show>Refresh</button>
<h3>Pool</h3>
<p>Rows a page: <span data-key="poolDisplayCountCombBox" data-name="poolpagesize"></span></p>
<table data-key="poolinformationtable" data-check></table>
<button type="button" data-act="poweronpool" data-table="poolinformationtable">Power on</button>
<button type="button" data-act="poweroffpool" data-table="poolinformationtable" data-confirm="Power off the selected machines?">Power off</button>
<button type="button" data-act="deletePoolMachine" data-table="poolinformationtable" data-confirm="Take the selected machines out of the pool?" data-show>Remove from pool</button>
<button type="button" onclick="openSettingView('Operating/AddPoolMachine.aspx')">Add to pool</button>
</div>
