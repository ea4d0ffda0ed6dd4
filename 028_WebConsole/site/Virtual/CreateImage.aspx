<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_CreateImage" %>
<div class="view" data-action="Virtual/Action/CreateImageAction.aspx" data-params="action=Create">
<h2>Create Image</h2>
<p data-key="NodePath"></p>
<p>Template <span data-key="TemplateName"></span> (<span data-key="TemplateType"></span>), VM <span data-key="VMName"></span> on <span data-key="VMSName"></span></p>
<form data-act="createimage">
<p><label>Name <input type="text" name="imagename" data-key="ImageName" /></label></p>
<p>VM server: <span data-key="VMServerList" data-name="vmserverlistcombox" data-change="action=updatevmfslist&amp;vmserveridentifier={vmserverlistcombox}"></span>
Datastore: <span data-key="VMFSList" data-name="vmfslistcombox" data-change=""></span></p>
<p>Snapshot (linked clone): <input type="text" name="snapshotName" /></p>
<table data-key="snapshotlist"></table>
<p><label><input type="checkbox" name="defaultimagecheckbox" value="true" /> Default image</label>
<label><input type="checkbox" name="vmmode" value="true" /> VM mode</label>
<label><input type="checkbox" name="fixedreplica" value="true" /> Fixed replica</label></p>
<p><label><input type="checkbox" name="updatepassword" value="true" /> Password</label> <input type="password" name="password" /></p>
<input type="hidden" name="update" value="true" />
<button type="submit">Create</button>
</form>
</div>
