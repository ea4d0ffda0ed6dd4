<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VMServerEdit" %>
<div class="view" data-action="Virtual/Action/VMServerEditAction.aspx" data-params="action=show">
<h2>VMServer Edit</h2>
<p data-key="nodepath"></p>
</div>
