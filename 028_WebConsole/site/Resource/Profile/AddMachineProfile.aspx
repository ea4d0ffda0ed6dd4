<%@ Page Language="C#" AutoEventWireup="true" Inherits="SSCPage" %>
<div class="view" data-action="Resource/Profile/Action/AddMachineProfileAction.aspx">
<h2>Machine profile</h2>
<p data-key="nodepath"></p>
<form onsubmit="return false">
<p>Start from: <span data-key="selectedProfileCombox" data-change="action=refreshmachineprofile&amp;profileId={selectedProfileCombox}&amp;groupId={selectedgroupCombox}"></span></p>
<p><label>Name <input type="text" name="profilename" data-key="machineProfileInfo.profilename" /></label></p>
<p><label>Description <input type="text" name="description" data-key="machineProfileInfo.description" /></label></p>
<p>Resource pool: <select name="publicType" data-key="machineProfileInfo.publicType"><option value="Shared">Public</option><option value="Dedicated">Private</option></select>
 Group (private): <span data-key="selectedgroupCombox" data-change="action=refreshNetwork&amp;groupId={selectedgroupCombox}"></span></p>
<p><label>CPUs <input type="text" name="cpu" data-key="machineProfileInfo.cpu" /></label> <label>Memory (MB) <input type="text" name="memory" data-key="machineProfileInfo.memory" /></label>
 <label>Disk (MB) <input type="text" name="disksize" data-key="machineProfileInfo.disksize" /></label></p>
<fieldset><legend>Extended disks</legend>
<div data-key="machineProfileInfo.extenddisks" data-disks="profile"></div>
<button type="button" onclick="addProfileDisk(this)">Add disk</button></fieldset>
<p><label>Networks of the NICs (comma-separated) <input type="text" name="networks" data-key="machineProfileInfo.networkInfo.networks" /></label>
 the group's networks: <span data-key="networkInfo"><span data-key="machineProfileInfo.networkInfo"><span data-key="networknames"></span></span></span></p>
<button type="button" data-act="addcommit">Add</button>
<button type="button" data-act="editcommit" data-given="profileId">Save (the profile opened)</button>
</form>
</div>
