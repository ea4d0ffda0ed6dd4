<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_GroupSetting" %>
<div class="view">
<h2>Group Setting</h2>
<p data-key="nodepath"></p>
</div>
