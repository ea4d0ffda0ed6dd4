<%@ Page Language="C#" AutoEventWireup="true" Inherits="SSCPage" %>
<div class="view">
<h2>Host Setting</h2>
<p data-key="nodepath"></p>
<form data-act="save">
<p><label>Host name <input type="text" name="hostname" data-key="hostname" /></label>
<label>Tag <input type="text" name="tag" data-key="tag" /></label></p>
<p><label>Priority <span data-key="priority" data-name="priority" data-change=""></span></label></p>
<p>Default model: <span data-key="modeltype"></span> (the emergency host state and evacuation policy are set in a VM server group, auto startup in a VM group)</p>
<p><label>Emergency host <select name="emergency" data-key="emergency"><option value="off">Off</option><option value="on">On</option><option value="opened">Opened</option></select></label>
<label><input type="checkbox" name="keepreserved" value="true" data-key="keepreserved" /> Keep reserved on evacuation</label>
<label><input type="checkbox" name="autostartup" value="true" data-key="autostartup" /> Auto startup</label>
<button type="submit">Save</button></p>
</form>
</div>
