<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VMDetail" %>
<div class="view" data-action="Virtual/Action/VMDetailAction.ashx" data-params="action=show">
<h2>Virtual machine</h2>
<p data-key="nodepath"></p>
<table data-key="vmbasicinfotable"></table>
<table data-key="vmoperatinginfotable"></table>
<button type="button" data-act="startup">Start</button>
<button type="button" data-act="restart">Restart</button>
<button type="button" data-act="suspend">Suspend</button>
<button type="button" data-act="shutdown" data-confirm="Shut the VM down?">Shut down</button>
<button type="button" onclick="openSettingView('Virtual/VMEdit.aspx')">Edit</button>
<button type="button" onclick="openSettingView('Virtual/SnapshotManager.aspx')">Snapshots</button>
<h3>Virtual disks</h3>
<table data-key="virtualdisklisttable"></table>
<h3>Events</h3>
<table data-key="eventinfotable"></table>
</div>
