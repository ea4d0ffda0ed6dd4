<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Machine_ResourceMove" %>
<div class="view" data-action="Resource/Machine/Action/ResourceMoveAction.aspx" data-params="action=show">
<h2>Resource Move</h2>
<p data-key="nodepath"></p>
<p>From: <span data-key="movefromresource"></span></p>
<table data-key="machinetable"></table>
<form data-act="move" data-tree>
<p>To: <span data-key="tree" data-name="parentid"></span></p>
<button type="submit">Move</button>
</form>
</div>
