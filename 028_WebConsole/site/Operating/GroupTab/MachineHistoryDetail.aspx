<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_GroupTab_MachineHistoryDetail" %>
<div class="view" data-action="Operating/Action/GroupTabAction/MachineHistoryDetailAction.aspx" data-params="action=show">
<h2>Machine History Detail</h2>
<p data-key="nodepath"></p>
</div>
