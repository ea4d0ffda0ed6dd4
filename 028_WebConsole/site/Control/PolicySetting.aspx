<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_PolicySetting" %>
<div class="view" data-action="Control/Action/PolicySettingAction.aspx" data-params="action=showdetail">
<h2>Policy Setting</h2>
<p data-key="nodepath"></p>
<form data-act="edit">
<p><label>Name <input type="text" name="policyname" data-key="policyname" /></label></p>
<p><label>Description <input type="text" name="description" data-key="description" /></label></p>
<button type="submit">Save</button>
</form>
<table data-key="eventlist" data-columns="Event handler|Event|Status|Actions" data-check></table>
<button type="button" data-act="changestatus" data-table="eventlist" data-ids="eventIds">Enable / disable</button>
<button type="button" data-act="delete" data-table="eventlist" data-ids="eventIds" data-confirm="Delete the handling of the selected events?">Delete</button>
<button type="button" onclick="openSettingView('Control/PolicyHandle.aspx', null, { parameters: { action: 'add', policyid: viewOf(this).params.id } })">Add</button>
</div>
