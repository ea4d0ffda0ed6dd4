<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Software_ScenarioSetting" %>
<div class="view" data-action="Resource/Software/Action/ScenarioSettingAction.aspx" data-params="action=show">
<h2>Scenario Setting</h2>
<p data-key="nodepath"></p>
</div>
