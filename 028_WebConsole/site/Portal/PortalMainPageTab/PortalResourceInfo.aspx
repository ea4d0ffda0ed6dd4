<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal_PortalMainPageTab_PortalResourceInfo" %>
<div class="view" data-action="Portal/Action/PortalMainPageTabAction/PortalResourceInfoAction.aspx" data-params="action=show">
<h2>Portal Resource Info</h2>
<p data-key="nodepath"></p>
</div>
