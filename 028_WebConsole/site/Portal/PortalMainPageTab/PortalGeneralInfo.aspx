<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal_PortalMainPageTab_PortalGeneralInfo" %>
<div class="view" data-action="Portal/Action/PortalMainPageTabAction/PortalGeneralInfoAction.aspx" data-params="action=show">
<h2>Portal General Info</h2>
<p data-key="nodepath"></p>
</div>
