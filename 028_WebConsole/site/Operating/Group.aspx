<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_Group" %>
<div class="view">
<div class="tabs" data-tagcloud="groupbodytabpanel">
<a href="#" data-view="Operating/GroupTab/GeneralInfo.aspx">General</a>
<a href="#" data-view="Operating/GroupTab/MachineOperationHistory.aspx">Operation history</a>
<a href="#" data-view="Operating/GroupTab/MachineHistoryList.aspx">Machine history</a>
<a href="#" data-view="Operating/GroupTab/IntegratedTopology.aspx">Integrated topology</a>
<a href="#" data-view="Operating/GroupSetting.aspx">Host profile</a>
</div>
<div class="tabbody"></div>
</div>
