<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Software_TemplateDetail" %>
<div class="view" data-action="Resource/Software/Action/TemplateDetailAction.aspx" data-params="action=show">
<h2>Template Detail</h2>
<p data-key="nodepath"></p>
<table data-key="basicinfotable"></table>
<table data-key="profileinfotable"></table>
<h3>Images <span data-key="templateType"></span></h3>
<button type="button" onclick="openSettingView('Virtual/CreateImage.aspx', null, { parameters: { templateId: viewOf(this).params.id, parentid: viewOf(this).params.parentid } })">Create image</button>
<p>Rows a page: <span data-key="imagelistcountcombBox" data-name="imagelistmaxrows"></span></p>
<table data-key="imagelist" data-check></table>
<button type="button" data-act="setdefault" data-table="imagelist" data-ids="imageId">Make default</button>
<button type="button" data-act="delete" data-table="imagelist" data-ids="imageId" data-confirm="Delete the selected images?">Delete</button>
<h3>Destinations</h3>
<p>Rows a page: <span data-key="destinationlisttablerows" data-name="destinationListmaxRows"></span></p>
<table data-key="destinationlisttable" data-columns="Destination|Source|Timing|Priority" data-check></table>
<button type="button" data-act="releasesoftware" data-table="destinationlisttable" data-ids="valuesReleased" data-confirm="Release the software from the selected destinations?">Release</button>
</div>
