<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_User_AddUser" %>
<div class="view" data-action="Control/User/Action/AddUserAction.aspx" data-params="action=add">
<h2>Add User</h2>
<p data-key="nodepath"></p>
<form data-act="save">
<input type="hidden" name="actiontype" value="addaction" />
<p><label>Name <input type="text" name="username" /></label>
<label>Password <input type="password" name="userpassword" /></label>
<label>Sign-in <span data-key="certificationtypecombox" data-name="certificationtypecombox" data-change=""></span></label></p>
<p><label>Mail address <input type="text" name="mailtoaddress" /></label>
<label>Description <input type="text" name="userdescription" /></label></p>
<h3>User groups</h3>
<table data-key="usergrouplisttable" data-columns="Name|Description" data-check data-name="groupIds"></table>
<h3>Roles</h3>
<table data-key="rolelisttableforadduser" data-columns="Name|Description" data-check data-name="roleidsforadd"></table>
<button type="submit">Add</button>
</form>
</div>
