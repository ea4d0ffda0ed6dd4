<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_GroupTab_HostDatastoreSetting" %>
<div class="view" data-action="Operating/Action/GroupTabAction/HostDatastoreSettingAction.aspx" data-params="action=showForDatastore&amp;machineId={id}">
<h3>Datastores</h3>
<p data-key="nodepath"></p>
<table data-key="datastorelist" data-check data-columns="Name|Size|Usage/maximum (%)|VMs/capacity|Priority|Destination of VMs|Source|Setting"></table>
<button type="button" data-act="destorySetting" data-table="datastorelist" data-cell="0" data-ids="disknames" data-confirm="Delete the host's settings of the selected datastores?">Delete setting</button>
<form data-act="submitSetting" hidden>
<p><label>Datastore <input type="text" name="datastoreName" data-key="datastorename" readonly /></label></p>
<p>Source: <span data-key="source"></span></p>
<p><label>Priority <span data-key="priorityList" data-name="priority"></span></label></p>
<p><label><input type="checkbox" name="destinationvmset" value="true" data-key="destinationvmset" /> Destination of VMs</label></p>
<button type="submit">Save</button>
</form>
</div>
