<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_EnvironmentSetting" %>
<div class="view">
<h2>Environment Setting</h2>
<p data-key="nodepath"></p>
</div>
