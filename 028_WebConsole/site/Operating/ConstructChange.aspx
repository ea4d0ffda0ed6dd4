<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_ConstructChange" %>
<div class="view" data-action="Operating/Action/ConstructModifyAction.aspx" data-params="action=constructchange">
<h2>Construct Change</h2>
<p data-key="nodepath"></p>
</div>
