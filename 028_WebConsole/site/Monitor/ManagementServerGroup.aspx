<%@ Page Language="C#" AutoEventWireup="true" Inherits="Monitor_ManagementServerGroup" %>
<div class="view" data-action="Monitor/Action/ManagementServerGroupAction.aspx" data-params="action=show">
<h2>Management Server Group</h2>
<p data-key="nodepath"></p>
</div>
