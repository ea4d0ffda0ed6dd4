<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_User_UserGroupSetting" %>
<div class="view" data-action="Control/User/Action/UserGroupSettingAction.aspx" data-params="action=add">
<h2>User Group Setting</h2>
<p data-key="nodepath"></p>
</div>
