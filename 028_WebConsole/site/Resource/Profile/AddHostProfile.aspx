<%@ Page Language="C#" AutoEventWireup="true" Inherits="SSCPage" %>
<div class="view" data-action="Resource/Profile/Action/AddHostProfileAction.aspx">
<h2>Host profile</h2>
<p data-key="nodepath"></p>
<form onsubmit="return false">
<p><label>Name <input type="text" name="profilename" data-key="profilename" /></label>
 OS type: <span data-key="ostype" data-name="ostype" data-change=""></span></p>
<p>Resource pool: <select name="publicType" data-key="publicType"><option value="Shared">Public</option><option value="Dedicated">Private</option></select>
 Group (private): <span data-key="selectedgroupCombox" data-change=""></span></p>
<p><label>Host name <input type="text" name="hostname" data-key="hostname" /></label>
 <label>Default account <input type="text" name="defaultaccount" data-key="defaultaccount" /></label>
 <label>Password (blank: unchanged) <input type="password" name="defaultpassword" /></label></p>
<p><label>Owner <input type="text" name="owner" data-key="owner" /></label>
 <label>Organization <input type="text" name="organization" data-key="organization" /></label>
 <label>Product ID <input type="text" name="productid" data-key="productid" /></label></p>
<button type="button" data-act="addcommit">Add</button>
<button type="button" data-act="editcommit" data-given="profileId">Save (the profile opened)</button>
</form>
</div>
