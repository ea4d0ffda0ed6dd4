<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_SnapshotManager" %>
<div class="view" data-action="Virtual/Action/SnapshotManagerAction.aspx" data-params="action=show&amp;isontree=false">
<h2>Snapshots</h2>
<p data-key="nodepath"></p>
<table data-key="baseinfo"></table>
<p>Rows a page: <span data-key="snapshotpagesizescombobox" data-name="snapshotpagesizes"></span></p>
<table data-key="snapshotlist" data-check></table>
<button type="button" data-act="revert" data-table="snapshotlist" data-ids="snapshotname">Revert</button>
<button type="button" data-act="delete" data-table="snapshotlist" data-ids="snapshotname" data-confirm="Delete the selected snapshots?">Delete</button>
<button type="button" data-act="deleteall" data-confirm="Delete all snapshots?">Delete all</button>
<button type="button" onclick="openSettingView('Virtual/SnapshotSetting.aspx', null, { parameters: { action: 'showfortake', id: viewOf(this).params.id } })">Take snapshot</button>
</div>
