<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_User_UserList" %>
<div class="view" data-action="Control/User/Action/UserGroupSettingAction.aspx" data-params="action=adduser">
<h2>User List</h2>
<p data-key="nodepath"></p>
<table data-key="addusertable" data-columns="Name|Description" data-check></table>
<button type="button" onclick="var ids = checkedRows(viewOf(this), 'addusertable'); if (ids.length != 1) { alert('Select one row.'); } else { openSettingView('Control/User/AddUser.aspx', null, { parameters: { action: 'edit', userid: ids[0], actiontype: 'editaction' } }); }">Edit user</button>
<button type="button" onclick="openSettingView('Control/User/AddUser.aspx', null, { parameters: { action: 'add', actiontype: 'addaction' } })">Add user</button>
<button type="button" onclick="openSettingView('Control/User/UserGroupSetting.aspx')">Add user group</button>
</div>
