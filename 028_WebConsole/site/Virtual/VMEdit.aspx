<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VMEdit" %>
<div class="view" data-action="Virtual/Action/VMEditAction.aspx" data-params="action=show">
<h2>VMEdit</h2>
<p data-key="nodepath"></p>
</div>
