<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_BackupImageDetail" %>
<div class="view" data-action="Resource/Action/BackupImageDetailAction.aspx" data-params="action=show">
<h2>Backup Image Detail</h2>
<p data-key="nodepath"></p>
<button type="button" onclick="openSettingView('Resource/Software/ScenarioSetting.aspx', null, { parameters: { id: viewOf(this).params.id, scenariotype: 'BackupImage' } })">Settings</button>
</div>
