<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Software_ScenarioSetting" %>
<div class="view" data-action="Resource/Software/Action/ScenarioSettingAction.aspx" data-params="action=show">
<h2>Scenario</h2>
<p data-key="nodepath"></p>
<form data-act="edit">
<p><label>Name <input type="text" name="name" data-key="name" /></label></p>
<p><label>Description <input type="text" name="description" data-key="description" /></label></p>
<p>Type: <span data-key="scenariotype"></span> Deploy folder: <span data-key="deployfolder"></span></p>
<button type="submit">Save</button>
</form>
</div>
