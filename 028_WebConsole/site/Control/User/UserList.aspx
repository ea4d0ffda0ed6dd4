<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_User_UserList" %>
<div class="view">
<h2>User List</h2>
<p data-key="nodepath"></p>
</div>
