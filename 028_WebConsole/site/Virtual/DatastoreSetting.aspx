<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_DatastoreSetting" %>
<div class="view" data-action="Virtual/Action/DatastoreSettingAction.aspx" data-params="action=show">
<h2>Datastore</h2>
<p data-key="nodepath"></p>
<p data-key="name"></p>
<form data-act="save">
<p><label>Capacity <input type="text" name="capacityvalue" data-key="capacity" /></label></p>
<p><label>Maximum utilization <input type="text" name="maxunilization" data-key="maxutilization" /></label></p>
<p><label>Tags <input type="text" name="tag" data-key="tags" /></label></p>
<p><label>Default directory <input type="text" name="defaultDirectoryValue" data-key="defaultDirectory" /></label></p>
<button type="submit">Save</button>
</form>
</div>
