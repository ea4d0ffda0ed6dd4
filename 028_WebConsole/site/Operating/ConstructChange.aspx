<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_ConstructChange" %>
<div class="view" data-action="Operating/Action/ConstructModifyAction.aspx" data-params="action=constructchange">
<h2>Construct Change</h2>
<p data-key="nodepath"></p>
<form data-act="constructsubmit">
<p>Machines: <span data-key="machinelist" data-name="machinelist" data-change=""></span></p>
<input type="hidden" name="machineid" data-key="machineIds" />
<p>Change:
<label><input type="checkbox" name="storage" value="true" /> Storage</label>
<label><input type="checkbox" name="network" value="true" /> Network</label>
<label><input type="checkbox" name="pflow" value="true" /> Virtual tenant network</label>
<label><input type="checkbox" name="virtualnetwork" value="true" /> Virtual network</label>
<label><input type="checkbox" name="loadbalancer" value="true" /> Load balancer</label>
<label><input type="checkbox" name="shutdown" value="true" /> Shut down</label></p>
<button type="submit">Change</button>
</form>
</div>
