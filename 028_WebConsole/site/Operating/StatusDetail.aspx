<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_StatusDetail" %>
<div class="view">
<h2>Status Detail</h2>
<p data-key="nodepath"></p>
</div>
