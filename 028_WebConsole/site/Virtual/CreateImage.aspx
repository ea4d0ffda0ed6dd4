<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_CreateImage" %>
<div class="view" data-action="Virtual/Action/CreateImageAction.aspx" data-params="action=Create">
<h2>Create Image</h2>
<p data-key="nodepath"></p>
</div>
