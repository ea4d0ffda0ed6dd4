<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_ControlInfo" %>
<div class="view" data-action="Control/Action/ControlInfoAction.aspx" data-params="action=show">
<h2>Control Info</h2>
<p data-key="nodepath"></p>
</div>
