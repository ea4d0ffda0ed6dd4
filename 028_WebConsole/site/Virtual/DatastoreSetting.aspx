<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_DatastoreSetting" %>
<div class="view" data-action="Virtual/Action/DatastoreSettingAction.aspx" data-params="action=show">
<h2>Datastore Setting</h2>
<p data-key="nodepath"></p>
</div>
