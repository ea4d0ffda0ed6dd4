<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_GroupTab_IntegratedTopology" %>
<div class="view" data-action="Operating/Action/GroupTabAction/IntegratedTopologyAction.aspx" data-params="action=show">
<h2>Integrated Topology</h2>
<p data-key="nodepath"></p>
<div data-key="sscIntegratedTopology" data-topology></div>
</div>
