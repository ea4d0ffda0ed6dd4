<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Software_PartOfSoftList" %>
<div class="view" data-action="Resource/Software/Action/PartOfSoftListAction.aspx" data-params="action=show">
<h2>Part Of Soft List</h2>
<p data-key="nodepath"></p>
<table data-key="softwaretable"></table>
</div>
