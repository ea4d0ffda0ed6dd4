<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_MachineDetail" %>
<div class="view" data-action="Operating/Action/MachineDetailAction.aspx" data-params="frompage=hostdetail">
<h2>Host <span data-key="hostinformation.hostname"></span></h2>
<p data-key="nodepath"></p>
<table>
<tr><th>Group</th><td data-key="hostinformation.groupname"></td></tr>
<tr><th>Machine</th><td data-key="hostinformation.machinename"></td></tr>
<tr><th>Status</th><td data-key="hostinformation.machinestatus"></td></tr>
<tr><th>Power</th><td data-key="hostinformation.powerstatus"></td></tr>
<tr><th>IP address</th><td data-key="hostinformation.ipaddress"></td></tr>
</table>
<div class="tabs" data-tagcloud="machinebodytabpanel">
<a href="#" data-view="Operating/GroupTab/MachineHistoryList.aspx">Machine history</a>
<a href="#" data-view="Operating/GroupTab/HostDatastoreSetting.aspx">Datastores</a>
</div>
<div class="tabbody"></div>
</div>
