<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VMServerDetail" %>
<div class="view" data-action="Virtual/Action/VMServerDetailAction.aspx" data-params="action=show">
<h2>VMServer Detail</h2>
<p data-key="nodepath"></p>
</div>
