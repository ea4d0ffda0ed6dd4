<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_PolicySetting" %>
<div class="view" data-action="Control/Action/PolicyActionDetailAction.aspx" data-params="action=PolicySetting">
<h2>Policy Setting</h2>
<p data-key="nodepath"></p>
</div>
