<%@ Page Language="C#" AutoEventWireup="true" Inherits="SSCPage" %>
<div class="view" data-action="Resource/Profile/Action/AddMonitorProfileAction.aspx">
<h2>Monitoring profile</h2>
<p data-key="nodepath"></p>
<form onsubmit="return false">
<p><label>Name <input type="text" name="profilename" data-key="profilename" /></label>
 <label>Description <input type="text" name="description" data-key="description" /></label></p>
<p>Resource pool: <select name="publicType" data-key="publicType"><option value="Shared">Public</option><option value="Dedicated">Private</option></select>
 Group (private): <span data-key="selectedgroupCombox" data-change=""></span></p>
<p><label>Monitoring settings (name=interval in seconds, comma-separated) <input type="text" name="settings" size="60" data-key="settings" /></label></p>
<p>Settings the management server knows: <span data-key="settingnames"></span></p>
<button type="button" data-act="addcommit">Add</button>
<button type="button" data-act="editcommit" data-given="profileId">Save (the profile opened)</button>
</form>
</div>
