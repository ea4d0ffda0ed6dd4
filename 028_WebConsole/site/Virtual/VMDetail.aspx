<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VMDetail" %>
<div class="view" data-action="Virtual/Action/VMDetailAction.ashx" data-params="action=show">
<h2>Virtual machine</h2>
<p data-key="nodepath"></p>
<table data-key="vmbasicinfotable"></table>
<table data-key="vmoperatinginfotable"></table>
<p><button type="button" data-act="startup" data-show>Start</button>
<button type="button" data-act="restart" data-show data-sscapp>Restart</button>
<button type="button" data-act="suspend" data-show data-sscapp>Suspend</button>
<button type="button" data-act="shutdown" data-confirm="Shut the VM down?" data-show data-sscapp>Shut down</button>
<button type="button" data-act="poweron" data-show>Power on</button>
<button type="button" data-act="poweroff" data-confirm="Power the VM off?" data-show data-sscapp>Power off</button>
<button type="button" data-act="reset" data-confirm="Reset the VM?" data-show data-sscapp>Reset</button></p>
<p><button type="button" data-act="jobreset" data-show>Reset the job status</button>
<button type="button" data-act="errorreset" data-show>Release the error</button>
<span data-key="!ismaintenanceon" hidden><button type="button" data-act="maintenance" data-show>Maintenance on</button></span>
<span data-key="ismaintenanceon" data-flag hidden><button type="button" data-act="ignore" data-show>Maintenance off</button></span>
<span data-key="!isvmmanaged" hidden><button type="button" data-act="managed" data-show data-tree>Manage</button></span>
<span data-key="isvmmanaged" data-flag hidden><button type="button" data-act="unmanaged" data-confirm="Stop managing the VM?" data-show data-tree>Unmanage</button></span></p>
<p><button type="button" onclick="openSettingView('Virtual/VMEdit.aspx')">Edit</button>
<button type="button" onclick="openSettingView('Virtual/SnapshotManager.aspx')">Snapshots</button>
<button type="button" onclick="checkFirst(this, 'checkfiletype', null, function (a) { a.canexportvm == 'true' ? openSettingView('Virtual/VMExport.aspx') : alert('The VM server exports no VM format.'); })">Export</button>
<span data-key="vmscreenshotinfo.authorized" data-flag hidden><span data-key="vmscreenshotinfo.supported" data-flag hidden><button type="button"
 onclick="openSettingView('Virtual/VMConsole.aspx', null, { parameters: { t: Date.now(), r: document.baseURI } })">Console</button></span></span></p>
<form><button type="button" onclick="deleteVM(this)">Delete</button>
<select name="deletedisk"><option value="false">keeping its disks</option><option value="true">with its disks</option></select></form>
<h3>Virtual disks</h3>
<table data-key="virtualdisklisttable"></table>
<h3>Events</h3>
<table data-key="eventinfotable"></table>
</div>
