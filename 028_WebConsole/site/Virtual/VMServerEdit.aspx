<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VMServerEdit" %>
<div class="view" data-action="Virtual/Action/VMServerEditAction.aspx" data-params="action=show">
<h2>VM server</h2>
<p data-key="nodepath"></p>
<p data-key="vmservername"></p>
<form data-act="editvmserver">
<p><label>Capacity <input type="text" name="capacityvalue" data-key="capacityvalue" /></label> (cost of its VMs: <span data-key="vmsTotalCost"></span>)</p>
<button type="submit">Save</button>
</form>
</div>
