<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_TemplateSetting" %>
<div class="view" data-action="Virtual/Action/TemplateSettingAction.aspx" data-params="action=showforedit">
<h2>Template Setting</h2>
<p data-key="nodepath"></p>
<form data-act="edit">
<p><label>Name <input type="text" name="name" data-key="name" /></label></p>
<p><label>Cost <input type="text" name="cost" data-key="cost" /></label></p>
<p><label>Description <input type="text" name="description" data-key="description" /></label></p>
<button type="submit">Save</button>
</form>
</div>
