<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Machine_MachineDetail" %>
<div class="view" data-action="Resource/Machine/Action/MachineDetailAction.aspx" data-params="action=show">
<h2>Machine Detail</h2>
<p data-key="nodepath"></p>
<button type="button" onclick="openSettingView('Resource/Machine/ResourceMove.aspx', null, { parameters: { type: 'machine', moveid: viewOf(this).params.id } })">Move</button>
</div>
