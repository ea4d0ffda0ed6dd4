<%@ Page Language="C#" AutoEventWireup="true" Inherits="Monitor_ServerManagement" %>
<div class="view">
<h2>Server Management</h2>
<p data-key="nodepath"></p>
<form data-act="save">
<p>Name: <span data-key="displayname"></span> Status: <span data-key="connectstatus"></span></p>
<p><label>URL <input type="text" name="url" data-key="url" size="60" /></label>
<button type="submit">Save</button></p>
</form>
</div>
