<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VMServerMove" %>
<div class="view" data-action="Virtual/Action/VMServerMoveAction.aspx" data-params="action=show">
<h2>VMServer Move</h2>
<p data-key="nodepath"></p>
</div>
