<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_ManagerSetting" %>
<div class="view" data-action="Control/Action/ManagerSettingAction.aspx" data-params="action=show">
<h2>Manager Setting</h2>
<p data-key="nodepath"></p>
<form data-act="save">
<input type="hidden" name="managerid" data-key="managerid" />
<p><label>Type <span data-key="type" data-name="type" data-change=""></span></label> Connection status: <span data-key="status"></span></p>
<p><label>Host name <input type="text" name="hostname" data-key="hostname" /></label>
<label>IP address <input type="text" name="ipaddress" data-key="ipaddress" /></label>
<label>URL <input type="text" name="url" data-key="url" /></label>
<label>Port <input type="number" name="port" data-key="port" min="1" max="65535" /></label></p>
<p><label>Account <input type="text" name="account" data-key="account" /></label>
<label>Password <input type="password" name="password" /></label> (left empty, an edited manager keeps its password)
<button type="submit">Save</button></p>
</form>
<button type="button" onclick="openDetailView(currentNodeId)">Back to the list</button>
</div>
