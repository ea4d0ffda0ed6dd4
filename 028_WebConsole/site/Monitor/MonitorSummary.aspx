<%@ Page Language="C#" AutoEventWireup="true" Inherits="Monitor_MonitorSummary" %>
<div class="view">
<h2>Monitor</h2>
<ul>
<li><a href="javascript:openSettingView('Operating/Dashboard.aspx')">Dashboard</a></li>
<li><a href="javascript:openSettingView('Monitor/OperatingLog.aspx')">Operating log</a></li>
<li><a href="javascript:openSettingView('JobList.aspx')">Job history</a></li>
<li><a href="javascript:openSettingView('Monitor/EventList.aspx')">Events</a></li>
<li><a href="javascript:openSettingView('Monitor/DisabledEventManagement.aspx')">Disabled events</a></li>
<li><a href="javascript:openSettingView('Monitor/ManagementServerGroup.aspx')">Management servers</a></li>
</ul>
</div>
