<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_DataCenterDetail" %>
<div class="view" data-action="Virtual/Action/DataCenterDetailAction.aspx" data-params="action=show&amp;parentId={id}">
<h2>Datacenter</h2>
<p data-key="nodepath"></p>
<p>Manager: <span data-key="managertype"></span></p>
<table data-key="basicinfotable"></table>
<button type="button" data-act="updateResourceInfo" data-show>Update</button>
<button type="button" data-act="delete" data-confirm="Delete the datacenter?" data-tree>Delete the datacenter</button>
<h3>VM servers</h3>
<table data-key="vmserverlisttable" data-check></table>
<button type="button" data-act="startup" data-table="vmserverlisttable" data-show>Start</button>
<button type="button" data-act="restart" data-table="vmserverlisttable" data-sscapp data-show>Restart</button>
<button type="button" data-act="shutdown" data-table="vmserverlisttable" data-sscapp data-confirm="Shut the selected VM servers down?" data-show>Shut down</button>
<button type="button" data-act="refreshMachine" data-table="vmserverlisttable" data-show>Refresh</button>
<button type="button" data-act="reconnect" data-table="vmserverlisttable" data-show>Reconnect</button>
<button type="button" data-act="deletevms" data-table="vmserverlisttable" data-sscapp data-confirm="Delete the selected VM servers?" data-show data-tree>Delete</button>
<button type="button" onclick="var v = viewOf(this), ids = checkedRows(v, 'vmserverlisttable'); if (ids.length) { openSettingView('Virtual/VMServerMove.aspx', null, { parameters: { selected: ids.join(','), originalParentId: v.params.id } }); }">Move</button>
<h3>Templates</h3>
<p>Rows a page: <span data-key="displaycountcombobox" data-name="maxPageSize"></span></p>
<table data-key="templatelisttable" data-check></table>
<button type="button" data-act="deleteSelectedTemplate" data-table="templatelisttable" data-ids="selectedTemplateId" data-confirm="Delete the selected templates?">Delete</button>
</div>
