<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Machine_ResourceMove" %>
<div class="view" data-action="Resource/Machine/Action/ResourceMoveAction.aspx" data-params="action=show">
<h2>Resource Move</h2>
<p data-key="nodepath"></p>
</div>
