<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_Dashboard" %>
<div class="view" data-action="Operating/Action/DashboardAction.aspx" data-params="action=update">
<h2>Dashboard</h2>
<p data-key="nodepath"></p>
<h3>Jobs</h3>
<table data-key="joblist" data-check></table>
<button type="button" data-act="jobcancel" data-table="joblist" data-ids="jobidstring" data-confirm="Cancel the selected jobs?" data-show>Cancel the jobs</button>
<h3>Machines</h3>
<table data-key="machinelist"></table>
<h3>Managers</h3>
<table data-key="troublemanagerlist"></table>
</div>
