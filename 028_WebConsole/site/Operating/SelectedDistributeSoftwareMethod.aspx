<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_SelectedDistributeSoftwareMethod" %>
<div class="view">
<h2>Selected Distribute Software Method</h2>
<p data-key="nodepath"></p>
</div>
