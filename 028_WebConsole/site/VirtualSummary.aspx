<%@ Page Language="C#" AutoEventWireup="true" Inherits="VirtualSummary" %>
<div class="view" data-action="Virtual/Action/VirtualSummaryAction.aspx" data-params="action=show">
<h2>Virtual</h2>
<p data-key="nodepath"></p>
<table data-key="virtualManagerList" data-columns="Name|Connection status|Product|Address" data-check></table>
<button type="button" data-act="collect" data-table="virtualManagerList">Collect</button>
<button type="button" data-act="delete" data-table="virtualManagerList" data-confirm="Delete the selected managers?" data-tree>Delete</button>
</div>
