<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_Group" %>
<div class="view">
<p><button type="button" onclick="var m = currentNodeId, g = Object.keys(nodes).filter(function (k) { return nodes[k].action == 'Operating/Group.aspx' &amp;&amp; (nodes[k].children || []).some(function (c) { return c.id == m; }); })[0] || m;
openSettingView('Operating/AddVMSGroup.aspx', null, { parameters: { modelid: m, id: g, groupid: g, type: g == m ? 'group' : 'model' } })">Add a VM server group</button></p>
<div class="tabs" data-tagcloud="groupbodytabpanel">
<a href="#" data-view="Operating/GroupTab/GeneralInfo.aspx">General</a>
<a href="#" data-view="Operating/GroupTab/MachineOperationHistory.aspx">Operation history</a>
<a href="#" data-view="Operating/GroupTab/IntegratedTopology.aspx">Integrated topology</a>
<a href="#" data-view="Operating/GroupSetting.aspx">Host profile</a>
</div>
<div class="tabbody"></div>
</div>
