<%@ Page Language="C#" AutoEventWireup="true" Inherits="SSCPage" %>
<div class="view" data-action="Resource/Profile/Action/MachineProfileListAction.aspx" data-params="action=show">
<h2>Machine profiles</h2>
<p data-key="nodepath"></p>
</div>
