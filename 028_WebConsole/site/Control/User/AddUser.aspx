<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_User_AddUser" %>
<div class="view" data-action="Control/User/Action/AddUserAction.aspx">
<h2>User</h2>
<p data-key="nodepath"></p>
<form data-act="save" data-show>
<input type="hidden" name="locationIds" /><input type="hidden" name="istakeovers" /><input type="hidden" name="roleType" value="ForAll" />
<p><label>Name <input type="text" name="username" data-key="username" /></label>
<label class="useredit"><input type="checkbox" name="enableeditpasswordcheck" value="true" /> Change the password</label>
<label>Password <input type="password" name="userpassword" /></label>
<label>Sign-in <span data-key="certificationtypecombox" data-name="certificationtypecombox" data-change=""></span></label></p>
<p><label>Mail address <input type="text" name="mailtoaddress" data-key="mailtoaddress" /></label>
<label>Description <input type="text" name="userdescription" data-key="userdescription" /></label></p>
<h3>User groups</h3>
<table data-key="usergrouplisttable" data-columns="Name|Description" data-check data-name="groupIds"></table>
<p class="useredit">Checked groups are kept: <button type="button" data-act="addgroup">Groups to add</button></p>
<table data-key="belongedgrouplisttable" data-columns="Name|Description" data-check data-checked data-name="groupIds"></table>
<table data-key="addbelongedgrouplisttable" data-columns="Name|Description" data-check data-name="groupIds"></table>
<h3>Roles</h3>
<table data-key="rolelisttableforadduser" data-columns="Name|Description" data-check data-name="roleidsforadd"></table>
<p class="useredit">Checked roles are kept: <button type="button" data-act="showaddprivilege">Roles to add</button></p>
<table data-key="rolelist" data-columns="Role|Description|Location|Taken over|" data-check data-checked data-name="roleids"></table>
<table data-key="addprivilegelisttable" data-columns="Role|Description|Location|Taken over" data-check data-name="roleids"></table>
<p class="useredit"><button type="button" data-act="showeditprivilege" data-table="rolelist" data-ids="privilegeidstring">Change the checked role</button>
<span data-key="allrolelist" data-name="rolelistcombox" data-change=""></span>
<label><input type="checkbox" name="childrencheckbox" value="on" /> taken over by the resource's children</label>
<button type="button" onclick="var v = viewOf(this), id = checkedRows(v, 'rolelist')[0] || '';
runAction(v, merge(formValues(this.form), { action: 'editprivilegeAction', selectedroleinfo: id.substring(0, 32), locationid: id.substring(32, 64) }));">Change</button></p>
<button type="submit" onclick="var f = this.form, locations = [], takeovers = [];
Array.prototype.forEach.call(f.querySelectorAll('input.rowcheck[name=roleids]:checked'), function (box) { locations.push(box.value.substring(32, 64)); takeovers.push(box.closest('tr').cells[4].textContent == 'Yes' ? 1 : 0); });
f.locationIds.value = locations.join(','); f.istakeovers.value = takeovers.join(',');">Save</button>
</form>
</div>
