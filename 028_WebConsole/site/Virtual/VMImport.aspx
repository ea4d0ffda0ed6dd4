<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VMImport" %>
<div class="view" data-action="Virtual/Action/VMImportAction.aspx" data-params="action=show">
<h2>Import VM</h2>
<p data-key="nodepath"></p>
<form data-act="nextstep">
<p>Format: <span data-key="importfiletype" data-name="importfile" data-change=""></span>
<label>Files <input type="file" name="file" multiple /></label></p>
<button type="submit">Next</button>
</form>
<form data-act="vmimport" data-tree>
<p>VM server: <span data-key="vmservername"></span></p>
<p><label>Name <input type="text" name="vmname" data-key="vmname" /></label>
<label>Cost <input type="text" name="costvalue" data-key="costvalue" /></label></p>
<p><label>CPUs <input type="text" name="cpunumber" data-key="cpunumber" /></label>
<label>Share <input type="text" name="cpusharevaluemanually" data-key="cpusharevalue" /></label>
<label>Reservation <input type="text" name="cpureservation" data-key="cpureservation" /></label>
<label>Limit <input type="text" name="cpulimit" data-key="cpulimit" /></label></p>
<p><label>Memory (MB) <input type="text" name="memorysize" data-key="memorysize" /></label>
<label>Share <input type="text" name="memorysharevaluemanually" data-key="memorysharevalue" /></label>
<label>Reservation <input type="text" name="memoryreservation" data-key="memoryreservation" /></label>
<label>Limit <input type="text" name="memorylimit" data-key="memorylimit" /></label></p>
<p>System disk: <span data-key="diskinfo.systemDiskType" data-change=""></span>
<label>Size (MB) <input type="text" name="systemdisksize" data-key="diskinfo.systemDiskSize" /></label>
<label><input type="checkbox" name="checkbox-issystemdiskindependent" value="true" /> Independent</label>
on <span data-key="diskinfo.systemDiskDatastore" data-change=""></span>
<label>or by tag <input type="text" name="systemdisktag" /></label>
<input type="hidden" name="systemDiskTagFlag" data-key="diskinfo.systemDiskTagFlag" /></p>
<input type="hidden" data-key="machinetype" />
<fieldset data-key="hasextdisk" data-disks><legend>Extended disks</legend>
<div data-key="extenddisklistinfo" data-disks="import"></div>
<button type="button" onclick="addDisk(this)">Add disk</button></fieldset>
<p>Networks of the NICs: <span data-key="network.nics"></span></p>
<button type="submit">Import</button>
</form>
</div>
