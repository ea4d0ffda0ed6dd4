<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_GroupTab_MachineHistoryList" %>
<div class="view" data-action="Operating/Action/GroupTabAction/MachineHistoryListAction.aspx" data-params="action=show">
<h2>Machine History List</h2>
<p data-key="nodepath"></p>
</div>
