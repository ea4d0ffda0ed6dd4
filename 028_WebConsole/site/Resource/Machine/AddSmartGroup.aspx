<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Machine_AddSmartGroup" %>
<div class="view" data-action="Physical/Action/AddSmartGroupAction.aspx">
<h2>Smart group</h2>
<p data-key="nodepath"></p>
<form onsubmit="return false" data-key="smartgroup">
<p><label>Name <input type="text" name="groupname" data-key="name" /></label>
<label>Conditions joined by <select name="jointype" data-key="jointype"><option>And</option><option>Or</option></select></label></p>
<p>Condition: <select name="conditiontarget" data-key="targets"></select> <select name="conditionformula" data-key="formulas"></select>
<input type="text" name="conditionvalue" />
<button type="button" onclick="var f = this.form, list = JSON.parse(f.conditions.value || '[]');
list.push({ target: f.conditiontarget.value, formula: f.conditionformula.value, value: f.conditionvalue.value }); f.conditions.value = JSON.stringify(list);">Add condition</button></p>
<p><label>Conditions <input type="text" name="conditions" data-key="conditions" size="80" /></label></p>
<button type="button" data-act="search">Search</button>
<button type="button" data-act="addcomplete" data-tree>Add smart group</button>
<button type="button" data-act="editcomplete" data-tree>Save smart group</button>
<p>Rows a page: <span data-key="displayCountCombBox" data-name="maxRow" data-change="action=search&amp;maxRow={maxRow}&amp;jointype={jointype}&amp;conditions={conditions}"></span></p>
<table data-key="smartSearchMachineListTable" data-columns="Name|Status|Power|Address|IP address" data-check></table>
<button type="button" data-act="poweron" data-table="smartSearchMachineListTable">Power on</button>
<button type="button" data-act="poweroff" data-table="smartSearchMachineListTable">Power off</button>
<button type="button" data-act="restart" data-table="smartSearchMachineListTable">Restart</button>
<button type="button" data-act="suspend" data-table="smartSearchMachineListTable">Suspend</button>
<button type="button" data-act="maintenance" data-table="smartSearchMachineListTable">Maintenance on</button>
<button type="button" data-act="ignore" data-table="smartSearchMachineListTable">Maintenance off</button>
<button type="button" data-act="jobreset" data-table="smartSearchMachineListTable">Reset job status</button>
<button type="button" data-act="errorreset" data-table="smartSearchMachineListTable">Reset hardware status</button>
<button type="button" data-act="refreshMachine" data-table="smartSearchMachineListTable">Refresh</button>
<button type="button" data-act="unmanaged" data-table="smartSearchMachineListTable" data-confirm="Make the selected machines unmanaged?" data-tree>Unmanage</button>
</form>
</div>
