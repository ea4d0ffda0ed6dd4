<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VMEdit" %>
<div class="view" data-action="Virtual/Action/VMEditAction.aspx" data-params="action=show">
<h2>Edit VM</h2>
<p data-key="nodepath"></p>
<p>VM server: <span data-key="vmservername"></span></p>
<form data-act="submit" data-show>
<p><label>Name <input type="text" name="vmname" data-key="vmname" /></label></p>
<p><label>Cost <input type="text" name="costvalue" data-key="costvalue" /></label></p>
<p><label>CPUs <input type="text" name="cpunumber" data-key="cpunumber" /></label>
<label>Share <input type="text" name="cpusharevaluemanually" data-key="cpusharevalue" /></label>
<label>Reservation <input type="text" name="cpureservation" data-key="cpureservation" /></label>
<label>Limit <input type="text" name="cpulimit" data-key="cpulimit" /></label></p>
<p><label>Memory (MB) <input type="text" name="memorysize" data-key="memorysize" /></label>
<label>Share <input type="text" name="memorysharevaluemanually" data-key="memorysharevalue" /></label>
<label>Reservation <input type="text" name="memoryreservation" data-key="memoryreservation" /></label>
<label>Limit <input type="text" name="memorylimit" data-key="memorylimit" /></label></p>
<input type="hidden" name="machinetype" data-key="machinetype" />
<p>System disk: <span data-key="sysdisktype" data-change=""></span>
<label>Size (MB) <input type="text" name="systemdisksize" data-key="sysdisksize" /></label>
<label><input type="checkbox" name="checkbox-issystemdiskindependent" value="true" data-key="issysdiskindependent" /> Independent</label>
<span data-key="sysdiskindependenttype" data-change=""></span>
(datastore <span data-key="sysdiskdatastore"></span>, file <span data-key="sysdiskfile"></span>)</p>
<fieldset data-key="hasextdisk" data-disks><legend>Extended disks</legend>
<div data-key="extenddisklistinfo" data-disks="edit"></div>
<button type="button" onclick="addDisk(this)">Add disk</button></fieldset>
<p>Networks of the NICs: <span data-key="network.nics"></span></p>
<input type="hidden" name="networkconnectstatus" value=",,,,,,,,," />
<input type="hidden" name="networkdeletedinfo" value=",,,,,,,,," />
<input type="hidden" name="networkstatuschanged" value=",,,,,,,,," />
<button type="submit">Save</button>
</form>
</div>
