<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal_PortalMainPageTab_PortalResourceInfo" %>
<div class="view" data-action="Portal/Action/PortalMainPageTabAction/PortalResourceInfoAction.aspx" data-params="action=show&amp;nodeId={id}">
<p><a href="javascript:openSettingView('Portal/PortalMainPageTab/PortalGeneralInfo.aspx')">General</a>
| <a href="javascript:openSettingView('Portal/PortalMainPageTab/PortalPerformanceInfo.aspx')">Performance</a>
| <a href="javascript:openSettingView('Portal/PortalMainPageTab/PortalResourceInfo.aspx')">Resource</a></p>
<h2>Resource</h2>
<p data-key="nodepath"></p>
</div>
