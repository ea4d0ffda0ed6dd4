<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_SnapshotSetting" %>
<div class="view" data-action="Virtual/Action/SnapshotSettingAction.aspx" data-params="vmidlist={id}">
<h2>Snapshot</h2>
<p data-key="nodepath"></p>
<p>Virtual machines: <span data-key="vmlist"></span></p>
<form onsubmit="return false">
<p><label>Name <input type="text" name="snapshotname" data-key="snapshotname" /></label></p>
<p><label>Description <input type="text" name="description" data-key="description" /></label></p>
<button type="button" data-act="take">Take snapshot</button>
<button type="button" data-act="edit" data-given="oldname">Save (the snapshot opened)</button>
</form>
</div>
