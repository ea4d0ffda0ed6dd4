<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VMServerMove" %>
<div class="view" data-action="Virtual/Action/VMServerMoveAction.aspx" data-params="action=show">
<h2>Move VM servers</h2>
<p data-key="nodepath"></p>
<p>From: <span data-key="originalDataCenter"></span></p>
<form data-act="move" data-tree>
<p>To:</p>
<div data-key="tree" data-name="parentid"></div>
<button type="submit">Move</button>
</form>
</div>
