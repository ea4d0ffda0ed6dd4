<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_PolicyList" %>
<div class="view" data-action="Control/Action/PolicyListAction.aspx" data-params="action=show">
<h2>Policy List</h2>
<p data-key="nodepath"></p>
</div>
