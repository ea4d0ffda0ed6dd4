<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_Dependency" %>
<div class="view">
<h2>Dependency</h2>
<p data-key="nodepath"></p>
<form data-act="save">
<p><label>Name <input type="text" name="dependname" data-key="dependname" /></label></p>
<table>
<tr><th></th><th>Startup</th><th>Shutdown</th><th>Reboot</th><th>Evacuate VM</th></tr>
<tr><th>Enabled</th><td><input type="checkbox" name="enabled" value="startup" data-key="enabled.startup" /></td><td><input type="checkbox" name="enabled" value="shutdown" data-key="enabled.shutdown" /></td><td><input type="checkbox" name="enabled" value="reboot" data-key="enabled.reboot" /></td><td><input type="checkbox" name="enabled" value="evacuate" data-key="enabled.evacuate" /></td></tr>
<tr><th>Automatic dependency</th><td><input type="checkbox" name="auto" value="startup" data-key="auto.startup" /></td><td><input type="checkbox" name="auto" value="shutdown" data-key="auto.shutdown" /></td><td><input type="checkbox" name="auto" value="reboot" data-key="auto.reboot" /></td><td><input type="checkbox" name="auto" value="evacuate" data-key="auto.evacuate" /></td></tr>
<tr><th>Weak dependency</th><td><input type="checkbox" name="weak" value="startup" data-key="weak.startup" /></td><td><input type="checkbox" name="weak" value="shutdown" data-key="weak.shutdown" /></td><td><input type="checkbox" name="weak" value="reboot" data-key="weak.reboot" /></td><td><input type="checkbox" name="weak" value="evacuate" data-key="weak.evacuate" /></td></tr>
</table>
<p><button type="submit">Save</button></p>
</form>
<h3>Dependencies</h3>
<table data-key="serverdependencytable" data-columns="Source host|Destination host" data-check></table>
<button type="button" data-act="deletedependency" data-table="serverdependencytable" data-ids="deleteids" data-confirm="Delete the selected dependencies?">Delete</button>
<form data-act="adddependency"><label>Source host <span data-key="sourcehost" data-name="sourcehost" data-change=""></span></label>
<label>Destination host <span data-key="destinationhost" data-name="destinationhost" data-change=""></span></label> <button type="submit">Add</button></form>
</div>
