<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_CategoryTab_CategoryIntegratedTopology" %>
<div class="view" data-action="Operating/Action/CategoryTabAction/CategoryIntegratedTopologyAction.aspx" data-params="action=show">
<h2>Category Integrated Topology</h2>
<p data-key="nodepath"></p>
<div data-key="sscIntegratedTopology" data-topology></div>
</div>
