<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_GroupTab_HostDatastoreSetting" %>
<div class="view" data-action="Operating/Action/GroupTabAction/HostDatastoreSettingAction.aspx" data-params="action=showForDatastore&amp;machineId={id}">
<h3>Datastores</h3>
</div>
