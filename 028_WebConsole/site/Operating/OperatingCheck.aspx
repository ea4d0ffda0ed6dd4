<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_OperatingCheck" %>
<div class="view">
<h2>Operating Check</h2>
<p data-key="nodepath"></p>
</div>
