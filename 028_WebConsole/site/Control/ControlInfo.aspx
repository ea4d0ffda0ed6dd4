<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_ControlInfo" %>
<div class="view" data-action="Control/Action/ControlInfoAction.aspx" data-params="action=show">
<h2>Control</h2>
<p data-key="nodepath"></p>
<table data-key="summaryinformationtable" data-columns="Item|Description"></table>
<button type="button" data-act="collectAll" data-tree>Collect all</button>
</div>
