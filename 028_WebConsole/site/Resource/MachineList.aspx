<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_MachineList" %>
<div class="view" data-action="Resource/Machine/Action/MachineListAction.aspx" data-params="action=show">
<h2>Machine List</h2>
<p data-key="nodepath"></p>
</div>
