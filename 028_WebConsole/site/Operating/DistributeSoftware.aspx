<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_DistributeSoftware" %>
<div class="view" data-action="Operating/Action/DistributeSoftwareAction.aspx" data-params="action=showpage">
<h2>Distribute Software</h2>
<p data-key="nodepath"></p>
</div>
