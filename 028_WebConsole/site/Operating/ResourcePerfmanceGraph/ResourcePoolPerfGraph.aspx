<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_ResourcePerfmanceGraph_ResourcePoolPerfGraph" %>
<div class="view" data-action="Operating/Action/ResourcePerfmanceGraphAction/ResourcePoolPerfGraphAction.aspx">
<h2>Resource Pool Perf Graph</h2>
<p data-key="nodepath"></p>
</div>
