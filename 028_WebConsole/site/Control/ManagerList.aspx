<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_ManagerList" %>
<div class="view" data-action="Control/Action/ManagerListAction.aspx" data-params="action=show">
<h2>Manager List</h2>
<p data-key="nodepath"></p>
<table data-key="managerlist" data-columns="Name|Connection status|Product|Address" data-check></table>
<button type="button" data-act="collect" data-table="managerlist">Collect</button>
<button type="button" data-act="delete" data-table="managerlist" data-confirm="Delete the selected managers?">Delete</button>
<button type="button" onclick="var ids = checkedRows(viewOf(this), 'managerlist'); if (ids.length != 1) { alert('Select one row.'); } else { openSettingView('Control/ManagerSetting.aspx', null, { parameters: { action: 'show', managerid: ids[0] } }); }">Edit</button>
<button type="button" onclick="openSettingView('Control/ManagerSetting.aspx', null, { parameters: { action: 'show' } })">Add</button>
<p>Collect job: <span data-key="jobid"></span></p>
</div>
