<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_RecoverVM" %>
<div class="view">
<h2>Recover VM</h2>
<p data-key="nodepath"></p>
</div>
