<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_License" %>
<div class="view" data-action="Control/Action/LicenseAction.aspx" data-params="action=show">
<h2>License</h2>
<p data-key="nodepath"></p>
</div>
