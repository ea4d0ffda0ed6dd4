<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_User_UserGroupSetting" %>
<div class="view" data-action="Control/User/Action/UserGroupSettingAction.aspx" data-params="action=add">
<h2>User Group Setting</h2>
<p data-key="nodepath"></p>
<p><button type="button" data-act="adduser">Users to add</button> <button type="button" data-act="addrole">Roles to add</button></p>
<form data-act="save">
<input type="hidden" name="actiontype" value="add" />
<p><label>Name <input type="text" name="usergroupname" data-key="usergroupname" /></label>
<label>Description <input type="text" name="description" data-key="description" /></label></p>
<h3>Users</h3>
<table data-key="userlisttable" data-columns="Name|Description" data-check data-name="userids"></table>
<table data-key="addusertable" data-columns="Name|Description" data-check data-name="userids"></table>
<h3>Roles</h3>
<table data-key="rolelisttable" data-columns="Role|Description|Location|Taken over" data-check data-name="roleids"></table>
<table data-key="addroletable" data-columns="Name|Description" data-check data-name="roleids"></table>
<p><button type="submit">Save</button></p>
</form>
</div>
