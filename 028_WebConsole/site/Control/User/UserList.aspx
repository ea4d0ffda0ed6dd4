<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_User_UserList" %>
<div class="view">
<h2>User List</h2>
<p data-key="nodepath"></p>
<button type="button" onclick="openSettingView('Control/User/AddUser.aspx')">Add user</button>
<button type="button" onclick="openSettingView('Control/User/UserGroupSetting.aspx')">Add user group</button>
</div>
