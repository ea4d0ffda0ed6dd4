<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_SetPrivilegeaspx" %>
<div class="view">
<h2>Set Privilegeaspx</h2>
<p data-key="nodepath"></p>
</div>
