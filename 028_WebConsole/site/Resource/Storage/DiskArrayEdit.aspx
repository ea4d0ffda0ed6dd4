<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Storage_DiskArrayEdit" %>
<div class="view" data-action="Resource/Storage/Action/DiskArrayEditAction.aspx">
<h2>Disk array</h2>
<p data-key="nodepath"></p>
<form onsubmit="return false">
<p>Type: <span data-key="diskarraytypeCombobox" data-name="managerType"></span> <span data-key="manufacturer"></span></p>
<p><label>Address <input type="text" name="ipaddress" data-key="ipaddress" /></label></p>
<p><label>Scope <input type="text" name="scope" data-key="scope" /></label></p>
<p><label>User <input type="text" name="username" data-key="username" /></label></p>
<p><label><input type="checkbox" name="updatepassword" value="true" /> New password</label> <label>Password <input type="password" name="password" /></label></p>
<p><label><input type="checkbox" name="enableiops" value="true" /> IOPS control</label></p>
<button type="button" data-act="add" data-tree>Add</button>
<button type="button" data-act="edit" data-tree>Save</button>
</form>
</div>
