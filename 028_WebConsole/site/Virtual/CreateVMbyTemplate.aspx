<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_CreateVMbyTemplate" %>
<div class="view" data-action="Virtual/Action/CreateVMbyTemplateAction.ashx" data-params="action=show&amp;vmsid={id}">
<h2>Create a VM</h2>
<p data-key="nodepath"></p>
<form data-act="clone" data-tree>
<p>VM server: <span data-key="vmservername"></span></p>
<p><label>Name <input type="text" name="vmname" /></label></p>
<p>Template: <span data-key="templatelist" data-change=""></span> datastore of its copy: <span data-key="vmfslist" data-change=""></span></p>
<fieldset><legend>With no template: an empty VM of these values</legend>
<p>Named profile: <span data-key="profilelist" data-name="profileListCombobox" data-change="action=refreshNamedMachineProfile&amp;profileId={profileListCombobox}"></span>
OS: <span data-key="osname" data-change=""></span></p>
<p><label>Cost <input type="text" name="costvalue" data-key="costvalue" /></label></p>
<p><label>CPUs <input type="text" name="cpucount" data-key="cpunumber" /></label>
<label>Share <input type="text" name="cpusharevaluemanually" data-key="cpusharevalue" /></label><input type="hidden" name="cpusharevaluecheck" value="-1" />
<label>Reservation <input type="text" name="cpureservation" data-key="cpureservation" value="0" /></label>
<label>Limit <input type="text" name="cpulimit" data-key="cpulimit" value="0" /></label>
<label><input type="checkbox" name="checkbox-cpulimit" value="true" /> unlimited</label></p>
<p><label>Memory (MB) <input type="text" name="memorysize" data-key="memorysize" /></label>
<label>Share <input type="text" name="memorysharevaluemanually" data-key="memorysharevalue" /></label><input type="hidden" name="memorysharevaluecheck" value="-1" />
<label>Reservation <input type="text" name="memoryreservation" data-key="memoryreservation" value="0" /></label>
<label>Limit <input type="text" name="memorylimit" data-key="memorylimit" value="0" /></label></p>
<p>System disk: <span data-key="machineProfileInfo.diskInfo.systemDiskType diskInfo.systemDiskType" data-change=""></span>
<label>Size (MB) <input type="text" name="systemdisksize" data-key="diskInfo.systemDiskSize" /></label>
<label><input type="checkbox" name="checkbox-issystemdiskindependent" value="true" data-key="machineProfileInfo.diskInfo.isSystemDiskIndependent diskInfo.isSystemDiskIndependent" /> Independent</label>
on <span data-key="machineProfileInfo.diskInfo.systemDiskDatastore diskInfo.systemDiskDatastore" data-change=""></span></p>
<fieldset><legend>Extended disks</legend>
<div data-key="diskInfo.extendDiskInfo" data-disks="create"></div>
<button type="button" onclick="addDisk(this)">Add disk</button></fieldset>
<p>Networks of the NICs: <span data-key="machineProfileInfo.nics network.nics"></span></p>
<p><label>Optical drives <select name="driverListCombobx" data-key="drivercombobox" multiple></select></label></p>
<p><label>Parameters (name|value, comma-separated) <input type="text" name="parameterArray" /></label></p>
</fieldset>
<button type="submit">Create</button>
</form>
</div>
