<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_DependencyList" %>
<div class="view" data-action="Operating/Action/DependencyListAction.aspx" data-params="action=show">
<h2>Dependency List</h2>
<p data-key="nodepath"></p>
</div>
