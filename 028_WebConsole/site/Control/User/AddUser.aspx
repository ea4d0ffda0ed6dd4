<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_User_AddUser" %>
<div class="view" data-action="Control/User/Action/AddUserAction.aspx" data-params="action=add">
<h2>Add User</h2>
<p data-key="nodepath"></p>
</div>
