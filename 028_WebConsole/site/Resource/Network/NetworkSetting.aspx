<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_NetworkSetting" %>
<div class="view" data-action="Resource/Network/Action/NetworkSettingAction.aspx" data-params="action=showdialog">
<h2>Network Setting</h2>
<p data-key="nodepath"></p>
</div>
