<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_MachineDetail" %>
<div class="view" data-params="frompage=hostdetail">
<h2>Host</h2>
<div class="tabs" data-tagcloud="machinebodytabpanel">
<a href="#" data-view="Operating/GroupTab/MachineHistoryList.aspx">Machine history</a>
<a href="#" data-view="Operating/GroupTab/HostDatastoreSetting.aspx">Datastores</a>
<a href="#" data-view="Operating/GroupSetting.aspx">Host profile</a>
</div>
<div class="tabbody"></div>
</div>
