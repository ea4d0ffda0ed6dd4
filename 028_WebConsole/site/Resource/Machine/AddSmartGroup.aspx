<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Machine_AddSmartGroup" %>
<div class="view" data-action="Physical/Action/AddSmartGroupAction.aspx" data-params="action=add">
<h2>Add Smart Group</h2>
<p data-key="nodepath"></p>
</div>
