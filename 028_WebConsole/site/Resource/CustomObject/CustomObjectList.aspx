<%@ Page Language="C#" AutoEventWireup="true" Inherits="SSCPage" %>
<div class="view" data-action="Resource/CustomObject/Action/CustomObjectListAction.aspx" data-params="action=show">
<h2>Custom objects</h2>
<p data-key="nodepath"></p>
<p>Rows a page: <span data-key="displayCountCombBox" data-name="displayCountCombBox"></span></p>
<table data-key="customlisttable" data-columns="Name|Type"></table>
</div>
