<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Machine_MachineAccountSetting" %>
<div class="view" data-action="Resource/MachineAccountSetting/Action.aspx" data-params="action=show&amp;machineid={id}">
<h2>Machine Account Setting</h2>
<p data-key="nodepath"></p>
</div>
