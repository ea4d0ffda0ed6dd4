<%@ Page Language="C#" AutoEventWireup="true" Inherits="SSCPage" %>
<div class="view" data-action="Resource/CustomObject/Action/CustomObjectDetailAction.aspx" data-params="action=show">
<h2>Custom object</h2>
<p data-key="nodepath"></p>
<table data-key="baseinfotable"></table>
<button type="button" data-act="errorreset" data-show>Reset hardware status</button>
<table data-key="relationsettingtable" data-columns="Direction|Relation"></table>
<p>Rows a page: <span data-key="nodelistpagesizecombobox" data-name="maxRow"></span></p>
<table data-key="nodelisttable"></table>
<table data-key="eventhistorytable"></table>
<h3>Topology</h3>
<button type="button" data-act="integratedtopology">Show the topology</button>
<div data-key="sscIntegratedTopology" data-topology></div>
</div>
