<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Software_PartOfSoftList" %>
<div class="view" data-action="Resource/Software/Action/PartOfSoftListAction.aspx" data-params="action=show">
<h2>Part Of Soft List</h2>
<p data-key="nodepath"></p>
<table data-key="baseInformationTable"></table>
<button type="button" data-act="collect">Collect</button>
<p>Rows a page: <span data-key="displayCountCombBox" data-name="maxRow"></span></p>
<table data-key="softwaretable"></table>
</div>
