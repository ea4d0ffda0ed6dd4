<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VMMove" %>
<div class="view">
<h2>VMMove</h2>
<p data-key="nodepath"></p>
</div>
