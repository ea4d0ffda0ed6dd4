<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_GroupMove" %>
<div class="view">
<h2>Group Move</h2>
<p data-key="nodepath"></p>
</div>
