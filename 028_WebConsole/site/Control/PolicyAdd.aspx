<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_PolicyAdd" %>
<div class="view" data-action="Control/Action/PolicyAddAction.aspx" data-params="action=show">
<h2>Add policy</h2>
<p data-key="nodepath"></p>
<form data-act="add" data-tree>
<p>From: <span data-key="standardpolicys" data-name="defaultpolicylist"></span></p>
<p><label>Name <input type="text" name="policyname" /></label></p>
<p><label>Description <input type="text" name="policyDiscription" /></label></p>
<button type="submit">Add</button>
</form>
</div>
