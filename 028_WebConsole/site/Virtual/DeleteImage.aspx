<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_DeleteImage" %>
<div class="view">
<h2>Delete Image</h2>
<p data-key="nodepath"></p>
</div>
