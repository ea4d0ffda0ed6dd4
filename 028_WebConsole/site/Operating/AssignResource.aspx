<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_AssignResource" %>
<div class="view">
<h2>Assign Resource</h2>
<p data-key="nodepath"></p>
</div>
