<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VMClone" %>
<div class="view">
<h2>VMClone</h2>
<p data-key="nodepath"></p>
</div>
