<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Machine_ResourceGroupSetting" %>
<div class="view" data-action="Resource/Machine/Action/ResourceGroupSettingAction.aspx">
<h2>Resource Group Setting</h2>
<p data-key="nodepath"></p>
</div>
