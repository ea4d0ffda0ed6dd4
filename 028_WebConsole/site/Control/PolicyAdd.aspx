<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_PolicyAdd" %>
<div class="view" data-action="Control/Action/PolicyAddAction.aspx" data-params="action=show">
<h2>Policy Add</h2>
<p data-key="nodepath"></p>
</div>
