<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_CategoryTab_CategoryResourcePool" %>
<div class="view" data-action="Operating/Action/CategoryTabAction/CategoryResourcePoolAction.aspx" data-params="action=show">
<h2>Category Resource Pool</h2>
<p data-key="nodepath"></p>
<table data-key="poolList" data-columns="Name|Type|Description" data-check></table>
<button type="button" onclick="var v = viewOf(this), id = checkedRows(v, 'poolList')[0], row = v.querySelector('[data-key=poolList]').table.tableModel.rows.filter(function (r) { return r.rowId == id; })[0];
if (row) { openSettingView('Operating/ResourcePerfmanceGraph/ResourcePoolPerfGraph.aspx', null, { parameters: { resourcepoolId: id, resourcepoolName: row.cells[0].text, isSubPool: 'false', groupid: currentNodeId } }); }">Performance graph of the checked pool</button>
<h3>Networks</h3>
<table data-key="logicNetwork" data-columns="Name|VLAN type|VLAN id|IPv4 assignment|IPv6 assignment" data-check></table>
<button type="button" data-act="loadRealData">Refresh with live values</button>
<button type="button" onclick="var id = checkedRows(viewOf(this), 'logicNetwork')[0];
if (id) { openSettingView('Resource/Network/NetworkSetting.aspx', null, { parameters: { action: 'edit', id: id.split('_')[0] } }); } else { alert('Select one row.'); }">Edit the checked network</button>
</div>
