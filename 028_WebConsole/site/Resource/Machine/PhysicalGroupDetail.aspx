<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Machine_PhysicalGroupDetail" %>
<div class="view" data-action="Resource/Machine/Action/PhysicalGroupDetailAction.aspx" data-params="action=show">
<h2>Physical Group Detail</h2>
<p data-key="nodepath"></p>
</div>
