<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Software_ScenarioSetting" %>
<div class="view" data-action="Resource/Software/Action/ScenarioSettingAction.aspx" data-params="action=show">
<h2>Scenario</h2>
<p data-key="nodepath"></p>
<form data-act="edit" data-tree>
<p><label>Name <input type="text" name="name" data-key="name" /></label></p>
<p><label>Description <input type="text" name="description" data-key="description" /></label></p>
<!-- A file to deploy's own fields: shown where the action answers the software's type (not for a backup image or other software). -->
<fieldset data-key="!scenariotype" hidden><legend>Deployed file (<span data-key="scenariotype"></span>)</legend>
<p><label>Deploy folder <input type="text" name="deployfolder" data-key="deployfolder" /></label> <label>Account <input type="text" name="username" data-key="username" /></label></p>
<p><label>File permission <input type="text" name="filepermission" data-key="filepermission" /></label> <label>Folder permission <input type="text" name="directorypermission" data-key="directorypermission" /></label></p>
</fieldset>
<button type="submit">Save</button>
</form>
</div>
