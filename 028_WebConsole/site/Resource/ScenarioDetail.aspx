<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_ScenarioDetail" %>
<div class="view" data-action="Resource/Action/ScenarioDetailAction.aspx" data-params="action=show">
<h2>Scenario Detail</h2>
<p data-key="nodepath"></p>
<table data-key="basicinfotable"></table>
<button type="button" onclick="openSettingView('Resource/Software/ScenarioSetting.aspx', null, { parameters: { id: viewOf(this).params.id } })">Settings</button>
<p>Rows a page: <span data-key="destinationlisttablerows" data-name="destinationListmaxRows"></span></p>
<table data-key="destinationlisttable" data-columns="Destination|Source|Timing|Priority" data-check></table>
<button type="button" data-act="releasesoftware" data-table="destinationlisttable" data-ids="valuesReleased" data-confirm="Release the software from the selected destinations?">Release</button>
</div>
