<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_MachineDetail" %>
<div class="view" data-action="BaseInfoAction.aspx" data-params="vmsId={id}">
<h2>Machine</h2>
<p data-key="nodepath"></p>
<div class="tabs" data-tagcloud="machinebodytabpanel">
<a href="#" data-view="Operating/GroupTab/HostDatastoreSetting.aspx">Datastores</a>
<a href="#" data-view="Operating/GroupTab/MachineHistoryList.aspx">Machine history</a>
</div>
<div class="tabbody"></div>
</div>
