<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_FirewallAdd" %>
<div class="view" data-action="Resource/Network/Action/FirewallAddAction.aspx" data-params="action=show">
<h2>Firewall</h2>
<p data-key="nodepath"></p>
<form data-act="add" data-tree data-done="The firewall was added.">
<p><label>Address <input type="text" name="ipaddress" /></label></p>
<p><label>Account <input type="text" name="account" /></label></p>
<p><label>Password <input type="password" name="password" /></label></p>
<button type="submit">Add</button>
</form>
<button type="button" onclick="openSettingView('Resource/Network/FirewallList.aspx')">Back to the list</button>
</div>
