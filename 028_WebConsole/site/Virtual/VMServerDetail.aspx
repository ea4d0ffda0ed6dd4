<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VMServerDetail" %>
<div class="view" data-action="Virtual/Action/VMServerDetailAction.aspx" data-params="action=show">
<h2>VM server</h2>
<p data-key="nodepath"></p>
<table data-key="BasicInfoTable"></table>
<table data-key="OperationInfoTable"></table>
<button type="button" data-act="startup">Start the VM server</button>
<button type="button" data-act="restart">Restart the VM server</button>
<button type="button" data-act="shutdown" data-confirm="Shut the VM server down?">Shut the VM server down</button>
<h3>Running VMs</h3>
<p>Rows a page: <span data-key="RunningVMListPageSize"></span></p>
<table data-key="RunningVMList" data-check></table>
<button type="button" data-act="startupSelectedVM" data-table="RunningVMList" data-ids="vmId">Start</button>
<button type="button" data-act="restartSelectedVM" data-table="RunningVMList" data-ids="vmId">Restart</button>
<button type="button" data-act="shutdownSelectedVM" data-table="RunningVMList" data-ids="vmId" data-confirm="Shut the selected VMs down?">Shut down</button>
<h3>Stopped VMs</h3>
<p>Rows a page: <span data-key="StoppedVMListPageSize"></span></p>
<table data-key="StoppedVMList" data-check></table>
<button type="button" data-act="startupSelectedVM" data-table="StoppedVMList" data-ids="vmId">Start</button>
<h3>Master VMs</h3>
<p>Rows a page: <span data-key="MasterVMListPageSize"></span></p>
<table data-key="MasterVMList"></table>
<h3>Templates</h3>
<p>Rows a page: <span data-key="templatepagesizescombobox"></span></p>
<table data-key="templatelist"></table>
<h3>Datastores</h3>
<table data-key="VMFSInfoTable"></table>
<h3>Virtual switches</h3>
<table data-key="VirtualSwitchinfoTable"></table>
<h3>Events</h3>
<table data-key="eventinfotable"></table>
</div>
