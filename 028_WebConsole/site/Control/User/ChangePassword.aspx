<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_User_ChangePassword" %>
<div class="view" data-action="Control/User/Action/ChangePasswordAction.aspx">
<h2>Change Password</h2>
<p data-key="nodepath"></p>
</div>
