<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_ScenarioDetail" %>
<div class="view" data-action="Resource/Action/ScenarioDetailAction.aspx" data-params="action=show">
<h2>Scenario Detail</h2>
<p data-key="nodepath"></p>
</div>
