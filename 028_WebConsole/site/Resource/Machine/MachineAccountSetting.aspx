<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Machine_MachineAccountSetting" %>
<div class="view" data-action="Resource/MachineAccountSetting/Action.aspx" data-params="action=show&amp;machineid={id}">
<h2>Machine Account Setting</h2>
<p data-key="nodepath"></p>
<p>Physical machine (of a logical machine): <span data-key="physicalmachinename"></span></p>
<form onsubmit="return false">
<p><label>Type <span data-key="accounttype" data-name="accountTypeComboBox" data-change="action=getAddProtocol&amp;accountTypeComboBox={accountTypeComboBox}"></span></label>
<span data-key="disableAccountTypeCombobox" data-flag hidden>(the machine has an account of the other type)</span></p>
<p><label>User <input type="text" name="username" data-key="username" /></label>
<label>Password <input type="password" name="password" /></label>
<label>Host name or address <input type="text" name="hostname" data-key="hostname" /></label></p>
<h3>Protocols</h3>
<table data-key="protocolinfortable" data-columns="Protocol|Connection|Port|Monitoring|Last change"></table>
<p>Used for (checked):</p>
<table data-key="addprotocolinfortable" data-check data-name="rowids" data-columns="Protocol|Port|Monitoring"></table>
<p><label><input type="checkbox" name="suresuccess" value="true" /> Save even where the account cannot be confirmed</label></p>
<button type="button" data-given="add" onclick="saveMachineAccount(this, 'add')">Add</button>
<button type="button" data-given="edit" onclick="saveMachineAccount(this, 'edit')">Save</button>
<button type="button" data-given="edit" data-act="confirm" data-show>Confirm the account's status</button>
</form>
</div>
