<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_PolicyList" %>
<div class="view" data-action="Control/Action/PolicyListAction.aspx" data-params="action=show">
<h2>Policies</h2>
<p data-key="nodepath"></p>
<table data-key="policylist" data-columns="Name|Description|Type" data-check></table>
<button type="button" data-act="copy" data-table="policylist" data-ids="policyId">Copy</button>
<button type="button" data-act="delete" data-table="policylist" data-ids="policyId" data-confirm="Delete the selected policies?">Delete</button>
<button type="button" onclick="openSettingView('Control/PolicyAdd.aspx')">Add</button>
</div>
