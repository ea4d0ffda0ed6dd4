<%@ Page Language="C#" AutoEventWireup="true" Inherits="Monitor_DisabledEventManagement" %>
<div class="view" data-action="Monitor/Action/DisabledEventManagementAction.aspx" data-params="action=show">
<h2>Disabled Event Management</h2>
<p data-key="nodepath"></p>
<p data-key="hint"></p>
<form>
<table data-key="disabledeventlist" data-check data-columns="Provider|Source|Event|Kind"></table>
<p><span data-key="disableeventtype" data-name="disableeventtype" data-change=""></span>
<button type="button" data-act="update" data-table="disabledeventlist" data-key="disableselected">Change the kind</button>
<button type="button" data-act="delete" data-table="disabledeventlist" data-key="deletedisabled" data-confirm="Enable the selected events again?">Enable again</button></p>
</form>
</div>
