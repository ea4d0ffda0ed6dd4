<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Software_ScriptDetail" %>
<div class="view" data-action="Resource/Software/ScriptDetailAction.aspx" data-params="action=show">
<h2>Script Detail</h2>
<p data-key="nodepath"></p>
<table data-key="basicinfotable"></table>
<p>Rows a page: <span data-key="destinationlisttablerows" data-name="destinationListmaxRows"></span></p>
<table data-key="destinationlisttable" data-columns="Destination|Source|Timing|Priority" data-check></table>
<button type="button" data-act="releasesoftware" data-table="destinationlisttable" data-ids="valuesReleased" data-confirm="Release the software from the selected destinations?">Release</button>
</div>
