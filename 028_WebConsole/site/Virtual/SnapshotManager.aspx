<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_SnapshotManager" %>
<div class="view" data-action="Virtual/Action/SnapshotManagerAction.aspx">
<h2>Snapshot Manager</h2>
<p data-key="nodepath"></p>
</div>
