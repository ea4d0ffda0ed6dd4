<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_StatusDetail" %>
<div class="view" data-action="Operating/Action/StatusDetailAction.aspx" data-params="action=show">
<h2>Status Detail</h2>
<p data-key="nodepath"></p>
<p>Machine: <span data-key="machinename"></span>, hardware status: <span data-key="hardwarestatus"></span></p>
<h3>Parts</h3>
<table data-key="partslist" data-columns="Part|State"></table>
</div>
