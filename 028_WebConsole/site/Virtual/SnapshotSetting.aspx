<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_SnapshotSetting" %>
<div class="view" data-action="Virtual/Action/SnapshotSettingAction.aspx" data-params="action=showfortake">
<h2>Snapshot Setting</h2>
<p data-key="nodepath"></p>
</div>
