<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_AddVMGroup" %>
<div class="view">
<h2>Add VMGroup</h2>
<p data-key="nodepath"></p>
</div>
