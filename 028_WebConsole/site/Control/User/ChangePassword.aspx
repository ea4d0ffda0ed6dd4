<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_User_ChangePassword" %>
<div class="view" data-action="Control/User/Action/ChangePasswordAction.aspx">
<h2>Change password</h2>
<form data-act="setting" data-done="The password is changed.">
<p><label>Current password <input type="password" name="oldpassword" /></label></p>
<p><label>New password <input type="password" name="newpassword" /></label></p>
<button type="submit">Change</button>
</form>
</div>
