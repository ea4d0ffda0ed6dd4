<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_RegisterNWDevice" %>
<div class="view" data-action="Resource/Network/Action/RegisterNWDeviceAction.aspx">
<h2>Register network devices</h2>
<p data-key="nodepath"></p>
<p data-key="memo"></p>
<p>Rows a page: <span data-key="displayCountCombBox"></span></p>
<table data-key="unmanagednwdevicelisttable" data-check></table>
<button type="button" data-act="register" data-table="unmanagednwdevicelisttable" data-ids="unmanagednwdevicelisttable-checkbox" data-tree>Register</button>
</div>
