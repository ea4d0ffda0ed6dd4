<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_PerformanceGraph" %>
<div class="view">
<h2>Performance Graph</h2>
<p data-key="nodepath"></p>
</div>
