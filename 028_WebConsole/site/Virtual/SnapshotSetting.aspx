<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_SnapshotSetting" %>
<div class="view" data-action="Virtual/Action/SnapshotSettingAction.aspx" data-params="action=showfortake&amp;vmidlist={id}">
<h2>Snapshot</h2>
<p data-key="nodepath"></p>
<p>Virtual machines: <span data-key="vmlist"></span></p>
<form data-act="take">
<p><label>Name <input type="text" name="snapshotname" data-key="snapshotname" /></label></p>
<p><label>Description <input type="text" name="description" data-key="description" /></label></p>
<button type="submit">Take snapshot</button>
</form>
</div>
