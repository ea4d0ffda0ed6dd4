<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal_PortalMainPageTab_PortalPerformanceInfo" %>
<div class="view" data-action="Portal/Action/PortalMainPageTabAction/PortalPerformanceInfoAction.aspx" data-params="action=show">
<h2>Portal Performance Info</h2>
<p data-key="nodepath"></p>
</div>
