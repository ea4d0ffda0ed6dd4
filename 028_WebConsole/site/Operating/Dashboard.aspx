<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_Dashboard" %>
<div class="view" data-action="Operating/Action/DashboardAction.aspx" data-params="action=update">
<h2>Dashboard</h2>
<p data-key="nodepath"></p>
</div>
