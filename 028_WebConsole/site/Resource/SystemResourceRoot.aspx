<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_SystemResourceRoot" %>
<div class="view" data-action="Resource/Machine/Action/SystemResourceRootAction.aspx" data-params="action=show">
<h2>Resource</h2>
<p data-key="nodepath"></p>
<table data-key="summaryinformationtable" data-columns="Resource|Managed|Unmanaged"></table>
<button type="button" data-act="collectall" data-tree>Collect all</button>
</div>
