<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_Dependency" %>
<div class="view">
<h2>Dependency</h2>
<p data-key="nodepath"></p>
</div>
