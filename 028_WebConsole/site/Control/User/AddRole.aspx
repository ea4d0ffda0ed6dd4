<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_User_AddRole" %>
<div class="view">
<h2>Add Role</h2>
<p data-key="nodepath"></p>
</div>
